using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;

namespace Jalrivio.Windows.Controls;

/// <summary>
/// The box as UI Automation: a read-only Edit whose Value is the box's text, readable by screen readers and tests.
/// </summary>
internal sealed class BoxTextViewPeer : FrameworkElementAutomationPeer, IValueProvider
{
    private readonly BoxTextView _box;

    public BoxTextViewPeer(BoxTextView owner) : base(owner)
    {
        _box = owner;
    }

    /// <summary>
    /// A fixed class name that automation clients and tests can match on.
    /// </summary>
    protected override string GetClassNameCore() => "BoxTextView";

    protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Edit;

    protected override bool IsControlElementCore() => true;

    protected override bool IsContentElementCore() => true;

    /// <summary>
    /// ItemStatus carries the box's AutomationState, so state is readable without parsing Value.
    /// </summary>
    protected override string GetItemStatusCore() => _box.AutomationState;

    protected override object GetPatternCore(PatternInterface patternInterface)
    {
        // Only the Value pattern is served by this peer; every other request goes to the base.
        if (patternInterface != PatternInterface.Value) return base.GetPatternCore(patternInterface);
        return this;
    }

    /// <summary>
    /// Always read-only, matching the empty SetValue.
    /// </summary>
    public bool IsReadOnly => true;

    public string Value => _box.AutomationText;

    // Read-only: automation can read the text but not write it.
    public void SetValue(string value)
    {
    }
}
