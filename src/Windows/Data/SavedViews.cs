/*
 * Converts task-page filter state to and from a JSON query string, and uses that encoding to
 * compare, match, order and name saved views. ToQueryJson writes a canonical form with a fixed key
 * order and ordinally sorted lists. FromQueryJson reads it back leniently, dropping anything it
 * does not recognise. Same and Matching compare states by re-encoding both sides, so equivalent
 * states give identical strings. Apply copies a decoded state onto the live one, and Ordered,
 * FreeName and Describe support listing, naming and summarising views.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Jalrivio.Windows.Data
{
    /// <summary>A named pairing of a page's filters, sort and grouping.</summary>
    public sealed record SavedView(
        string Id,
        string Name,
        string QueryJson,
        bool Shared,
        string OwnerId,
        double Position);

    public sealed record BacklinkItem(
        string PageId,
        string Title,
        string Icon,
        string Where,
        string Updated);

    /// <summary>Pure conversion between a page's filters and the JSON that is the persisted
    /// format. A value may be "any", a list, or a {values, not} negation; tagsNone;
    /// includeSubteams; sort; group.</summary>
    public static class SavedViewRules
    {
        /// <summary>
        /// Length cap used by CleanName; the cut happens before trailing whitespace is trimmed, so
        /// a clipped name can end up shorter than 60 characters.
        /// </summary>
        public const int NameMax = 60;

        /// <summary>
        /// Returns null when nothing but whitespace is given. Example: a 65-character name whose
        /// 60th character is a space is cut to 60 and then trimmed to 59.
        /// </summary>
        public static string? CleanName(string? raw)
        {
            var name = (raw ?? "").Trim();
            if (name.Length == 0) return null;
            if (name.Length <= NameMax) return name;
            return name.Substring(0, NameMax).TrimEnd();
        }

        /// <summary>
        /// Open and any unlisted value both encode as "open", and FromQueryJson reads unknown
        /// strings back as Open, so the round trip is stable.
        /// </summary>
        static string StatusKey(TaskStatusFilter s) => s switch
        {
            TaskStatusFilter.Done => "done",
            TaskStatusFilter.Any => "any",
            _ => "open",
        };

        /// <summary>
        /// Any is the fallback key, matching the fallback FromQueryJson uses when it reads an
        /// unknown due string.
        /// </summary>
        static string DueKey(TaskDueFilter d) => d switch
        {
            TaskDueFilter.Overdue => "overdue",
            TaskDueFilter.Today => "today",
            TaskDueFilter.Week => "week",
            TaskDueFilter.None => "none",
            _ => "any",
        };

        /// <summary>
        /// Due is both the fallback here and the sort that Describe leaves unmentioned.
        /// </summary>
        static string SortKey(TaskSort s) => s switch
        {
            TaskSort.Priority => "priority",
            TaskSort.Created => "created",
            TaskSort.Title => "title",
            _ => "due",
        };

        /// <summary>
        /// Page is written as "note", and FromQueryJson maps "note" back to Page; changing only one
        /// side would break every saved view grouped by page.
        /// </summary>
        static string GroupKey(TaskGrouping g) => g switch
        {
            TaskGrouping.Due => "due",
            TaskGrouping.Assignee => "assignee",
            TaskGrouping.Team => "team",
            TaskGrouping.Page => "note",
            TaskGrouping.Priority => "priority",
            _ => "none",
        };

        /// <summary>Encode the full filter state. Lists are sorted, so two different orderings of
        /// the same chips are the same saved view.</summary>
        public static string ToQueryJson(TaskViewState s)
        {
            // The buffer is read only after the inner using block ends, because disposing the
            // Utf8JsonWriter flushes its pending bytes into the stream.
            using var buffer = new MemoryStream();
            using (var w = new Utf8JsonWriter(buffer))
            {
                w.WriteStartObject();
                // The order of these writes defines the canonical text. Same and Matching compare
                // whole strings, so one state must always produce exactly this sequence.
                w.WriteStartObject("filters");
                w.WriteBoolean("includeSubteams", s.IncludeSubteams);
                V(w, "assignedBy", s.AssignedBy, s.AssignedByNot);
                V(w, "assignee", s.Assignee, s.AssigneeNot);
                V(w, "notebookId", s.Notebooks, s.NotebookNot);
                // Priorities become strings and are sorted ordinally; since FromQueryJson keeps
                // only 1 to 4, ordinal order equals numeric order.
                V(w, "priority", s.Priority.Select(p => p.ToString()), s.PriorityNot);
                w.WriteString("due", DueKey(s.Due));
                // Trimming on write makes "  x " and "x" encode identically.
                w.WriteString("q", s.Q.Trim());
                V(w, "sectionId", s.Sections, s.SectionNot);
                V(w, "source", s.Source, s.SourceNot);
                w.WriteString("status", StatusKey(s.Status));
                // Tag sets are plain arrays with no not flag; exclusion is carried by the separate
                // tagsNone list.
                w.WriteStartArray("tagsAny");
                foreach (var t in s.Tags.OrderBy(x => x, System.StringComparer.Ordinal)) w.WriteStringValue(t);
                w.WriteEndArray();
                w.WriteStartArray("tagsNone");
                foreach (var t in s.TagsNone.OrderBy(x => x, System.StringComparer.Ordinal)) w.WriteStringValue(t);
                w.WriteEndArray();
                V(w, "teamId", s.Teams, s.TeamNot);
                w.WriteEndObject();
                w.WriteString("group", GroupKey(s.Group));
                w.WriteString("sort", SortKey(s.Sort));
                w.WriteEndObject();
            }
            // ToArray copies every byte written so far, and they are decoded as UTF-8 text.
            return System.Text.Encoding.UTF8.GetString(buffer.ToArray());
        }

        /// <summary>Anything unrecognised blanks that field; invalid JSON gives an empty state
        /// instead of throwing.</summary>
        public static TaskViewState FromQueryJson(string? json)
        {
            // Every field missing from the JSON keeps this starting state's value, and Group
            // starts at None.
            var s = new TaskViewState { Group = TaskGrouping.None };
            if (string.IsNullOrWhiteSpace(json)) return s;
            // JsonDocument.Parse throws JsonException on malformed text. The catch returns a fresh
            // state rather than the partly filled one.
            try
            {
                using var doc = JsonDocument.Parse(json);
                var root = doc.RootElement;
                // A root that is an array, number or other non-object yields the starting state
                // unchanged.
                if (root.ValueKind != JsonValueKind.Object) return s;
                if (root.TryGetProperty("filters", out var f) && f.ValueKind == JsonValueKind.Object)
                {
                    // Accepts either a single string, where "any" means no filter, or an object
                    // with a values array whose non-string items are dropped. Example:
                    // {"values":["a",3,"b"]} gives [a, b].
                    List<string> Pick(string key)
                    {
                        if (!f.TryGetProperty(key, out var v)) return [];
                        if (v.ValueKind == JsonValueKind.String)
                        {
                            var x = v.GetString();
                            return x is not null and not "any" ? [x] : [];
                        }
                        if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("values", out var vs)
                            && vs.ValueKind == JsonValueKind.Array)
                            return vs.EnumerateArray().Where(x => x.ValueKind == JsonValueKind.String)
                                .Select(x => x.GetString()!).ToList();
                        return [];
                    }
                    // True only for the object form with not set to the literal true; the
                    // single-string form is never negated.
                    bool NotOf(string key) => f.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.Object
                        && v.TryGetProperty("not", out var n) && n.ValueKind == JsonValueKind.True;
                    s.Assignee = Pick("assignee").ToHashSet();
                    s.AssignedBy = Pick("assignedBy").ToHashSet();
                    s.AssignedByNot = NotOf("assignedBy");
                    s.AssigneeNot = NotOf("assignee");
                    s.PriorityNot = NotOf("priority");
                    s.TeamNot = NotOf("teamId");
                    s.SourceNot = NotOf("source");
                    s.NotebookNot = NotOf("notebookId");
                    s.Notebooks = Pick("notebookId").ToHashSet();
                    s.SectionNot = NotOf("sectionId");
                    s.Sections = Pick("sectionId").ToHashSet();
                    // Non-numeric strings become 0 and are discarded along with anything outside 1
                    // to 4. Example: ["2","9","x"] gives {2}.
                    s.Priority = Pick("priority").Select(p => int.TryParse(p, out var n) ? n : 0)
                        .Where(n => n is >= 1 and <= 4).ToHashSet();
                    // Only the two known source values survive; any other string is dropped.
                    s.Source = Pick("source").Where(x => x == "notes" || x == "standalone").ToHashSet();
                    s.Teams = Pick("teamId").ToHashSet();
                    if (f.TryGetProperty("tagsAny", out var ta) && ta.ValueKind == JsonValueKind.Array)
                        s.Tags = ta.EnumerateArray().Where(x => x.ValueKind == JsonValueKind.String)
                            .Select(x => x.GetString()!).ToHashSet();
                    if (f.TryGetProperty("tagsNone", out var tn) && tn.ValueKind == JsonValueKind.Array)
                        s.TagsNone = tn.EnumerateArray().Where(x => x.ValueKind == JsonValueKind.String)
                            .Select(x => x.GetString()!).ToHashSet();
                    // Only real JSON booleans are read; a string such as "true" leaves the
                    // starting value.
                    if (f.TryGetProperty("includeSubteams", out var inc)
                        && inc.ValueKind is JsonValueKind.True or JsonValueKind.False)
                        s.IncludeSubteams = inc.GetBoolean();
                    // A query longer than 200 characters is ignored entirely, not truncated. The
                    // length is checked before trimming.
                    if (f.TryGetProperty("q", out var q) && q.ValueKind == JsonValueKind.String
                        && (q.GetString() ?? "").Length <= 200)
                        s.Q = (q.GetString() ?? "").Trim();
                    // Unknown due strings fall back to Any; unknown status strings fall back to
                    // Open, as in the encoders above.
                    if (f.TryGetProperty("due", out var due) && due.ValueKind == JsonValueKind.String)
                        s.Due = due.GetString() switch { "overdue" => TaskDueFilter.Overdue,
                            "today" => TaskDueFilter.Today, "week" => TaskDueFilter.Week,
                            "none" => TaskDueFilter.None, _ => TaskDueFilter.Any };
                    if (f.TryGetProperty("status", out var st) && st.ValueKind == JsonValueKind.String)
                        s.Status = st.GetString() switch { "done" => TaskStatusFilter.Done,
                            "any" => TaskStatusFilter.Any, _ => TaskStatusFilter.Open };
                }
                // Sort and group live at the root, beside filters, not inside it.
                if (root.TryGetProperty("sort", out var so) && so.ValueKind == JsonValueKind.String)
                    s.Sort = so.GetString() switch { "priority" => TaskSort.Priority,
                        "created" => TaskSort.Created, "title" => TaskSort.Title, _ => TaskSort.Due };
                if (root.TryGetProperty("group", out var g) && g.ValueKind == JsonValueKind.String)
                    s.Group = g.GetString() switch { "due" => TaskGrouping.Due, "assignee" => TaskGrouping.Assignee,
                        "team" => TaskGrouping.Team, "note" => TaskGrouping.Page,
                        "priority" => TaskGrouping.Priority, _ => TaskGrouping.None };
            }
            catch (JsonException) { return new TaskViewState { Group = TaskGrouping.None }; }
            // Reached with s holding whatever was parsed successfully.
            return s;
        }

        /// <summary>Copies every persisted filter of one state onto another, clearing the
        /// options that are not part of a saved view.</summary>
        public static void Apply(TaskViewState from, TaskViewState to)
        {
            // Each set is copied into a new HashSet, so later edits to the target do not change
            // the source state.
            to.AssignedBy = new HashSet<string>(from.AssignedBy);
            to.AssignedByNot = from.AssignedByNot;
            to.AssigneeNot = from.AssigneeNot;
            to.PriorityNot = from.PriorityNot;
            to.TeamNot = from.TeamNot;
            to.SourceNot = from.SourceNot;
            to.Notebooks = new HashSet<string>(from.Notebooks);
            to.NotebookNot = from.NotebookNot;
            to.Sections = new HashSet<string>(from.Sections);
            to.SectionNot = from.SectionNot;
            to.Status = from.Status;
            to.Assignee = new HashSet<string>(from.Assignee);
            to.Tags = new HashSet<string>(from.Tags);
            to.TagsNone = new HashSet<string>(from.TagsNone);
            to.Teams = new HashSet<string>(from.Teams);
            to.Priority = new HashSet<int>(from.Priority);
            to.Due = from.Due;
            to.Source = new HashSet<string>(from.Source);
            to.IncludeSubteams = from.IncludeSubteams;
            to.Q = from.Q;
            to.Sort = from.Sort;
            to.Group = from.Group;
            // UpcomingEveryone and TeamFocus are not part of the query JSON, so they are reset
            // rather than left mixed with the applied view.
            to.UpcomingEveryone = false;
            to.TeamFocus = null;
        }

        /// <summary>
        /// Writes name: {not, values}. The not flag is true only when values is non-empty, so a
        /// negated empty list encodes the same as an empty one. Example: not=true with no values
        /// writes "not": false.
        /// </summary>
        static void V(Utf8JsonWriter w, string name, IEnumerable<string> values, bool not = false)
        {
            w.WriteStartObject(name);
            w.WriteBoolean("not", not && values.Any());
            w.WriteStartArray("values");
            foreach (var v in values.OrderBy(x => x, System.StringComparer.Ordinal)) w.WriteStringValue(v);
            w.WriteEndArray();
            w.WriteEndObject();
        }

        /// <summary>True when the state encodes to the same query as the saved JSON.</summary>
        public static bool Same(TaskViewState state, string queryJson)
            => ToQueryJson(state) == ToQueryJson(FromQueryJson(queryJson));

        /// <summary>The saved view whose query equals the current state; the first match wins
        /// when two saved views encode the same chips.</summary>
        public static SavedView? Matching(IEnumerable<SavedView> views, TaskViewState state)
        {
            // Encoding of a blank state with Group None; a current state that encodes the same way
            // counts as no filtering at all.
            var here = ToQueryJson(new TaskViewState { Group = TaskGrouping.None });
            var now = ToQueryJson(state);
            // the unfiltered page is not "a view"
            if (now == here) return null;
            // Each stored query is decoded and re-encoded, so differently ordered or older JSON
            // still matches by meaning; every call decodes every view.
            return views.FirstOrDefault(v => ToQueryJson(FromQueryJson(v.QueryJson)) == now);
        }

        /// <summary>Mine first, then by position, then by name.</summary>
        public static IReadOnlyList<SavedView> Ordered(IEnumerable<SavedView> views, string me)
            => [.. views.OrderBy(v => v.OwnerId == me ? 0 : 1)
                .ThenBy(v => v.Position).ThenBy(v => v.Name, System.StringComparer.CurrentCultureIgnoreCase)];

        /// <summary>"Name 2" when taken.</summary>
        public static string FreeName(IEnumerable<SavedView> views, string wanted)
        {
            // Names are compared case-insensitively in the current culture, so "inbox" blocks
            // "Inbox".
            var taken = views.Select(v => v.Name).ToHashSet(System.StringComparer.CurrentCultureIgnoreCase);
            if (!taken.Contains(wanted)) return wanted;
            // The loop ends because the taken set is finite. Example: with "Inbox" and "inbox 2"
            // taken, "Inbox 2" is a case-insensitive match, so the result is "Inbox 3".
            for (var i = 2; ; i++)
            {
                var candidate = wanted + " " + i;
                if (!taken.Contains(candidate)) return candidate;
            }
        }

        /// <summary>The one-line blurb under the filter header ("2 filters · by note · sorted by priority").</summary>
        public static string Describe(TaskViewState s)
        {
            var bits = new List<string>();
            // Counts the active filter kinds plus one for a non-blank text search. Example: two
            // kinds and q "x" give 3.
            var n = s.ActiveKinds.Count + (s.Q.Trim().Length > 0 ? 1 : 0);
            if (n > 0) bits.Add(n + (n == 1 ? " filter" : " filters"));
            if (s.Group != TaskGrouping.None) bits.Add("by " + TaskViewState.GroupLabel(s.Group));
            // The default Due sort is left out of the blurb; any other sort label is lowercased.
            if (s.Sort != TaskSort.Due) bits.Add("sorted by " + TaskViewState.SortLabel(s.Sort).ToLowerInvariant());
            // With no filters, no grouping and the default sort, the blurb is "All tasks";
            // otherwise the parts are joined with a middle dot.
            return bits.Count == 0 ? "All tasks" : string.Join(" · ", bits);
        }
    }
}
