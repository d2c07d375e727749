using System.Collections.Generic;

namespace Jalrivio.Windows.Text;

/// <summary>One starter in the picker: a blank note or a template. <see cref="Scopes"/> lists
/// where a template is available, as (name, picked) pairs.</summary>
public sealed record TemplateItem(string Id, string Name, string? Icon, string Description,
    bool Builtin, bool Private = false, bool CanManage = false, bool Scoped = false,
    IReadOnlyList<(string Name, bool Picked)>? Scopes = null);
