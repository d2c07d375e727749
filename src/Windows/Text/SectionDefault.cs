namespace Jalrivio.Windows.Text;

/// <summary>One heading's own choice plus the template that actually applies.</summary>
public sealed record SectionDefault(DefaultChoice Own, string? OwnTemplateId, string? EffectiveId);
