using System;
using System.Threading.Tasks;

namespace Jalrivio.Windows.Text;

/// <summary>The outcome of applying a starter or a template: an error message when it failed,
/// the template's name when one was applied, and a way to start a blank note instead.</summary>
public sealed record TemplateApplied(string? Error = null, string Name = "", Func<Task<string?>>? StartBlank = null)
{
    /// <summary>
    /// Success rests on Error alone; an Ok result may carry an empty Name.
    /// </summary>
    public bool Ok => Error is null;
}
