/*
 * Validates page colour and rule-line settings, formats them as a readout, picks the refusal
 * message for an edit, and snaps vertical positions to the RuleUnit pitch of ruled pages.
 */
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

internal static class PageSettingsRules
{
    public static readonly string[] Colours = ["none", "yellow", "green", "blue", "purple", "pink", "grey"];
    public static readonly string[] Lines = ["none", "lines", "grid"];

    // The editor line pitch.
    public const double RuleUnit = 28d;

    public const double RuleInset = 7d;

    /// <summary>
    /// Only one field of the patch is set, or the result is null for an unknown kind or value. For
    /// example, ("colour", " Blue ") gives ("blue", null).
    /// </summary>
    public static (string? Colour, string? Rules)? Patch(string kind, string value)
    {
        string v = (value ?? "").Trim().ToLowerInvariant();
        if (kind == "colour" && Colours.Contains(v)) return (v, null);
        if (kind == "rules" && Lines.Contains(v)) return (null, v);
        return null;
    }

    public static string ColourName(PageColour c) => c.ToString().ToLowerInvariant();
    public static string RulesName(RuleLines r) => r.ToString().ToLowerInvariant();
    public static bool Ruled(RuleLines r) => r != RuleLines.None;

    public static string Readout(PageColour c, RuleLines r, bool trashed, bool canEdit) =>
        $"colour={ColourName(c)};rules={RulesName(r)};trashed={(trashed ? 1 : 0)};edit={(canEdit && !trashed ? 1 : 0)}";

    // On a ruled page a box lands on the nearest line; otherwise it stays where it is.
    public static double BoxY(double y, RuleLines rules)
    {
        if (!Ruled(rules)) return y;
        return SnapY(y, RuleUnit);
    }

    /// <summary>
    /// The position is snapped first, so an off-line box moves from its nearest line: y=40 snaps to
    /// 28, and moving up gives 0. Because SnapY clamps at 0, moving up from the top stays at 0.
    /// </summary>
    public static double NudgeY(double y, bool up, double unit = RuleUnit) => SnapY(SnapY(y, unit) + (up ? -unit : unit), unit);

    public static bool OnGrid(double y, double unit = RuleUnit) => PadToUnit(y, unit) == 0;

    // How far a value is from the next whole unit; 0 when it is within half a pixel of one.
    public static double PadToUnit(double bottom, double unit = RuleUnit)
    {
        if (!(unit > 0)) return 0;
        // The double modulo keeps the remainder in [0, unit) for negative values. For example, -5
        // % 28 is -5, adding 28 gives 23, so the pad is 5.
        double r = (bottom % unit + unit) % unit;
        if (r < 0.5 || unit - r < 0.5) return 0;
        return Math.Round((unit - r) * 100) / 100;
    }

    public static double SnapY(double y, double unit = RuleUnit) =>
        Math.Max(0, Math.Round(y / unit, MidpointRounding.AwayFromZero) * unit);

    public static string? Refusal(bool trashed, bool canEdit, bool live)
    {
        if (trashed) return "This page is in the Trash. It is read-only until you restore it.";
        if (!canEdit) return "You can only view this page.";
        if (!live) return "The page isn't connected yet. Try again in a moment.";
        return null;
    }
}
