/*
 * Drives a modal editor for a task recurrence around one form record, `f`, which starts from the
 * current rule and anchor day and is replaced through `with` copies whenever a control changes.
 * Chip and segment clicks call Rebuild, which clears the body and recreates only the fields that
 * fit the chosen unit, month mode and end mode. Typed numbers and picked dates call only Preview,
 * so the control being edited is not recreated. Preview builds the rule to set Save's enabled
 * state, the summary and a short list of upcoming dates. Save builds the rule once more, closes
 * the layer, then hands the rule to the caller.
 */
namespace Jalrivio.Windows.Views;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

/// <summary>
/// "Custom repeat…" editor: a small modal for building a TaskRecurrence. Chips/segmented controls
/// carry an automation-id plus a "(selected)" name suffix. Save builds the rule; it's disabled until
/// the rule is valid.
/// </summary>
internal static class CustomRepeatDialog
{
    /// <summary>The seven days rendered one at a time, Monday first.</summary>
    private static readonly int[] WeekOrder = [1, 2, 3, 4, 5, 6, 0];
    /// <summary>
    /// Indexed by day number with 0 as Sunday, the same numbering WeekOrder uses, so WeekOrder's
    /// trailing 0 shows Sunday as the last chip.
    /// </summary>
    private static readonly string[] DayShort = ["Su", "Mo", "Tu", "We", "Th", "Fr", "Sa"];

    public static void Show(OverlayHost host, TaskRecurrence? current, string anchor, Action<TaskRecurrence> save)
    {
        Brush Color(string key) => ThemeBrushes.Get(key, host);

        // Every local function below captures this variable, so each handler reads the latest copy
        // rather than the value present when its control was made.
        var f = TaskDialogRules.StartRepeat(current, anchor);

        var saveButton = Dialogs.Btn(host, "Save", true, false, "custom-save");
        var summary = Ui.Text("", 14, Color("Text"), 650);
        summary.TextWrapping = TextWrapping.Wrap;
        summary.TextTrimming = TextTrimming.None;
        AutomationProperties.SetAutomationId(summary, "custom-summary");
        var first = Ui.Text("", 12.5, Color("TextMuted"), 400);
        first.TextWrapping = TextWrapping.Wrap;
        AutomationProperties.SetAutomationId(first, "custom-preview");
        var body = new StackPanel { Spacing = 12 };

        var back = Dialogs.Btn(host, "Back", false, false, "custom-back");
        var footer = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Microsoft.UI.Xaml.Thickness(0, 4, 0, 0) };
        footer.Children.Add(back);
        footer.Children.Add(saveButton);

        void Preview()
        {
            var built = TaskDialogRules.BuildRepeat(f, anchor);
            // A null build means the form cannot yet become a rule, and Save stays disabled until
            // it can.
            saveButton.IsEnabled = built is not null;
            // This message appears whenever the build returns null, whatever the cause.
            summary.Text = built is null ? "Pick an end date" : TaskLogic.Describe(built, anchor);
            AutomationProperties.SetName(summary, summary.Text);
            if (built is null)
            {
                first.Text = "";
                return;
            }
            // FirstOccurrence yields a day string; if it does not parse, the preview list is left
            // empty instead of failing.
            var firstDate = TaskLogic.ParseDay(TaskLogic.FirstOccurrence(built, anchor));
            IReadOnlyList<DateOnly> dates = firstDate is { } day ? TaskFilterAndLinkRules.Preview(built, day, 4) : Array.Empty<DateOnly>();
            first.Text = TaskFilterAndLinkRules.PreviewText(dates);
        }

        UIElement Segmented(IEnumerable<(string Title, string Key)> items, string selected, Action<string> pick, string idPrefix)
        {
            var row = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 2,
                Padding = new Microsoft.UI.Xaml.Thickness(2),
                Background = Color("BgSubtle"),
                BorderBrush = Color("Border"),
                BorderThickness = new Microsoft.UI.Xaml.Thickness(1),
                CornerRadius = new Microsoft.UI.Xaml.CornerRadius(8),
                HorizontalAlignment = HorizontalAlignment.Left
            };
            foreach (var (title, key) in items)
            {
                // The selected segment gets the Bg background and the stronger text brush, and its
                // accessible name ends in " (selected)".
                var on = key == selected;
                var button = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 28, Padding = new Microsoft.UI.Xaml.Thickness(10, 0, 10, 0), CornerRadius = new Microsoft.UI.Xaml.CornerRadius(6), Background = on ? Color("Bg") : null, Content = Ui.Text(title, 13, on ? Color("Text") : Color("TextMuted"), 500) };
                AutomationProperties.SetAutomationId(button, idPrefix + key);
                AutomationProperties.SetName(button, title + (on ? " (selected)" : ""));
                var k = key;
                // pick updates `f` before Rebuild reads it, so the highlight moves to the clicked
                // segment and any dependent rows appear or vanish.
                button.Click += delegate { pick(k); Rebuild(); };
                row.Children.Add(button);
            }
            return row;
        }

        TextBox Number(int value, int min, int max, Action<int> set, string id, string name)
        {
            var t = new TextBox { Text = value.ToString(CultureInfo.InvariantCulture), Width = 64, Height = 32, FontSize = 14, Padding = new Microsoft.UI.Xaml.Thickness(8, 5, 8, 5), CornerRadius = new Microsoft.UI.Xaml.CornerRadius(8) };
            AutomationProperties.SetAutomationId(t, id);
            AutomationProperties.SetName(t, name);
            // Clamp as they type, but never fight mid-edit: empty or partial input is left alone.
            t.TextChanged += delegate
            {
                // NumberStyles.None rejects signs and spaces, and an overflowing value fails
                // TryParse, so such text is ignored. A value outside the range is clamped only in
                // the form: typing 400 into Every stores 365 while the box still shows 400.
                if (int.TryParse(t.Text, NumberStyles.None, CultureInfo.InvariantCulture, out var n))
                {
                    set(Math.Clamp(n, min, max));
                    // This calls Preview rather than Rebuild, because rebuilding would replace
                    // this TextBox while the user is typing in it.
                    Preview();
                }
            };
            return t;
        }

        UIElement Row(string label, params UIElement[] items)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            // The label's 40-unit minimum width keeps the controls in labelled rows starting at
            // roughly the same column.
            row.Children.Add(Ui.Text(label, 13, Color("TextMuted"), 400).With(t => { t.VerticalAlignment = VerticalAlignment.Center; t.MinWidth = 40; }));
            foreach (var item in items)
            {
                row.Children.Add(item);
            }
            return row;
        }

        UIElement DayChips(IReadOnlyList<int> picked, Action<int> toggle, string idPrefix)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
            foreach (var d in WeekOrder)
            {
                // A day is drawn as selected when its number is in `picked`, which holds
                // Sunday-based numbers such as 0 for Sunday.
                var on = picked.Contains(d);
                var button = new Button { Style = Ui.Style("GhostButtonStyle"), Width = 34, Height = 30, Padding = new Microsoft.UI.Xaml.Thickness(0), CornerRadius = new Microsoft.UI.Xaml.CornerRadius(15), Background = on ? Color("AccentSolid") : Color("BgSubtle"), BorderBrush = on ? Color("AccentSolid") : Color("Border"), BorderThickness = new Microsoft.UI.Xaml.Thickness(1), Content = Ui.Text(DayShort[d], 12.5, on ? Color("TextOnAccent") : Color("Text"), 600) };
                AutomationProperties.SetAutomationId(button, idPrefix + d);
                AutomationProperties.SetName(button, TaskLogic.WeekShort[d] + (on ? " (selected)" : ""));
                var day = d;
                button.Click += delegate { toggle(day); Rebuild(); };
                row.Children.Add(button);
            }
            return row;
        }

        void Rebuild()
        {
            // The body is rebuilt from nothing each time, so no old control or handler remains
            // after the unit or mode changes.
            body.Children.Clear();
            var units = new[] { ("Day", "day"), ("Weekday", "weekday"), ("Week", "week"), ("Month", "month"), ("Year", "year") };
            // Weekday repeats have no interval field, so the unit row takes the "Every" label instead.
            if (f.Unit != "weekday")
            {
                body.Children.Add(Row("Every", Number(f.Every, 1, 365, v => f = f with { Every = v }, "custom-every", "Every")));
            }
            body.Children.Add(Row(f.Unit == "weekday" ? "Every" : "", Segmented(units, f.Unit, k => f = f with { Unit = k }, "custom-unit-")));

            if (f.Unit == "week")
            {
                // A click removes the day if it is present and appends it otherwise, so the list
                // keeps click order and never holds a day twice.
                body.Children.Add(DayChips(f.Days, d => f = f with { Days = f.Days.Contains(d) ? f.Days.Where(x => x != d).ToList() : f.Days.Append(d).ToList() }, "custom-day-"));
            }

            if (f.Unit == "month")
            {
                // Switching month mode leaves the other modes' fields in `f` unchanged; only the
                // rows shown here change.
                body.Children.Add(Segmented([("On day", "day"), ("On the nth weekday", "nth"), ("On the last day", "last")], f.MonthMode, k => f = f with { MonthMode = k }, "custom-month-"));
                if (f.MonthMode == "day")
                {
                    body.Children.Add(Row("Day", Number(f.MonthDay, 1, 31, v => f = f with { MonthDay = v }, "custom-monthday", "Day of month")));
                }
                if (f.MonthMode == "nth")
                {
                    // The options are 1 to 4 and -1. Each number becomes an invariant string key
                    // and is parsed back on click, so Nth always holds one of these five values.
                    body.Children.Add(Segmented(new[] { 1, 2, 3, 4, -1 }.Select(n => (TaskDialogRules.NthLabel(n), n.ToString(CultureInfo.InvariantCulture))), f.Nth.ToString(CultureInfo.InvariantCulture), k => f = f with { Nth = int.Parse(k, CultureInfo.InvariantCulture) }, "custom-nth-"));
                    // The one-element list highlights only NthDay, and the handler sets the day
                    // rather than toggling it, so exactly one day stays chosen.
                    body.Children.Add(DayChips([f.NthDay], d => f = f with { NthDay = d }, "custom-nthday-"));
                }
            }

            body.Children.Add(Row("Ends", Segmented([("Never", "never"), ("On date", "until"), ("After", "count")], f.Ends, k => f = f with { Ends = k }, "custom-ends-")));
            if (f.Ends == "until")
            {
                // Bounded below by the anchor day; the calendar's week starts on Monday.
                var anchorDay = TaskLogic.ParseDay(anchor) ?? DateOnly.FromDateTime(DateTime.Now);
                var picker = new CalendarDatePicker { PlaceholderText = "Pick an end date", FirstDayOfWeek = global::Windows.Globalization.DayOfWeek.Monday, MinDate = new DateTimeOffset(anchorDay.Year, anchorDay.Month, anchorDay.Day, 0, 0, 0, TimeSpan.Zero), Width = 200 };
                if (TaskLogic.ParseDay(f.Until) is { } until)
                {
                    // Local noon keeps the shown day from shifting under any local offset.
                    picker.Date = new DateTimeOffset(new DateTime(until.Year, until.Month, until.Day, 12, 0, 0, DateTimeKind.Local));
                }
                AutomationProperties.SetAutomationId(picker, "custom-until");
                AutomationProperties.SetName(picker, "End date");
                picker.DateChanged += delegate (CalendarDatePicker _, CalendarDatePickerDateChangedEventArgs e)
                {
                    // A null NewDate means the picker was cleared; that is ignored, so `f.Until`
                    // keeps its previous value.
                    if (e.NewDate is { } d)
                    {
                        f = f with { Until = TaskLogic.Day(new DateOnly(d.Year, d.Month, d.Day)) };
                        Preview();
                    }
                };
                body.Children.Add(Row("", picker));
            }
            if (f.Ends == "count")
            {
                // The occurrence count is clamped to 1–10000, and the "times" label follows the
                // box on the same row.
                body.Children.Add(Row("", Number(f.Count, 1, 10000, v => f = f with { Count = v }, "custom-count", "Occurrences"), Ui.Text("times", 13, Color("TextMuted"), 400).With(t => t.VerticalAlignment = VerticalAlignment.Center)));
            }

            // The form stores the basis as a bool, which is mapped to the "due" and "completion"
            // keys and back on click.
            body.Children.Add(Row("From", Segmented([("Due date", "due"), ("Completion", "completion")], f.FromCompletion ? "completion" : "due", k => f = f with { FromCompletion = k == "completion" }, "custom-basis-")));
            // Running Preview after every rebuild keeps the summary and Save state in step with
            // the fields shown.
            Preview();
        }

        var root = new StackPanel { Spacing = 12 };
        root.Children.Add(Ui.Text("Custom repeat", 16, Color("Text"), 650));
        root.Children.Add(body);
        root.Children.Add(Ui.HLine(Color("Border")));
        var bottom = new StackPanel { Spacing = 2 };
        bottom.Children.Add(summary);
        bottom.Children.Add(first);
        root.Children.Add(bottom);
        root.Children.Add(footer);
        // The first Rebuild fills the body and runs Preview before the card is shown, so Save
        // starts with the correct enabled state.
        Rebuild();

        var layer = host.Show(Dialogs.Card(host, 440, root), HorizontalAlignment.Center, VerticalAlignment.Top, new Microsoft.UI.Xaml.Thickness(0, 100, 0, 0), true, null, true);
        back.Click += delegate { layer.Close(); };
        saveButton.Click += delegate
        {
            // The rule is built again from the current `f`, not taken from the last preview, and a
            // null result leaves the dialog open.
            var built = TaskDialogRules.BuildRepeat(f, anchor);
            if (built is null)
            {
                return;
            }
            // The layer closes before the callback runs, so the caller receives the rule after the
            // dialog is gone.
            layer.Close();
            save(built);
        };
    }
}
