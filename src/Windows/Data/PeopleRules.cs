using System.Text.Json;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Collaborator rules
/// </summary>
public static class PeopleRules
{
    public static readonly string[] AllRoles = ["owner", "admin", "member", "viewer"];

    /// <summary>
    /// The first field that is missing or not sane, or null when the form is ready to send.
    /// </summary>
    public static string? SignUpProblem(string name, string email, string password)
    {
        if (name.Trim().Length == 0 || email.Trim().Length == 0 || password.Length == 0)
        {
            return "Enter your name, email and a password.";
        }

        if (!PageToolRules.LooksLikeEmail(email))
        {
            return "Enter a valid email address.";
        }

        // Length counts UTF-16 characters and the password is not trimmed, so a password of eight
        // spaces passes.
        if (password.Length < 8 || password.Length > 72)
        {
            return "Use a password of 8 to 72 characters.";
        }

        return null;
    }

    public static bool CanManage(string? role) => role is "owner" or "admin";

    /// <summary>
    /// The Role picker: who may be invited.
    /// Only an owner may hand out the owner role.
    /// </summary>
    public static IReadOnlyList<string> RolesFor(string myRole)
        => myRole == "owner" ? AllRoles : AllRoles.Where(r => r != "owner").ToArray();

    /// <summary>
    /// Owners may change anyone but themselves, other owners included; admins only those who are not owners.
    /// </summary>
    public static bool CanEditMember(string? myRole, string? memberRole, bool isMe)
        => CanManage(myRole) && !isMe && (memberRole != "owner" || myRole == "owner");

    /// <summary>
    /// For example, "admin" becomes "Admin". An empty string is returned as is, because role[0]
    /// would throw.
    /// </summary>
    public static string RoleLabel(string role) => role.Length == 0
        ? role
        : char.ToUpperInvariant(role[0]) + role[1..];

    /// <summary>
    /// The token in what somebody pasted: a full invite link, or the bare token itself.
    /// "" for nothing usable, which the caller treats as an empty box.
    /// </summary>
    public static string TokenFromLink(string text)
    {
        string s = text.Trim();
        if (s.Length == 0)
        {
            return "";
        }

        if (Uri.TryCreate(s, UriKind.Absolute, out Uri? uri))
        {
            string[] parts = uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            // The token is the segment right after the first "invite" or "invites" segment. For
            // example, a path of /invites/abc/accept gives "abc".
            int at = Array.FindIndex(parts, p => p is "invite" or "invites");
            if (at >= 0 && at + 1 < parts.Length)
            {
                return parts[at + 1];
            }

            // With no invite segment, the last path segment is used. A URL with an empty path
            // gives "", which counts as nothing pasted.
            return parts.Length == 0 ? "" : parts[^1];
        }

        // Not a URL, but might still arrive as a relative path or with a query string
        int cut = s.IndexOfAny(['?', '#']);
        if (cut >= 0)
        {
            s = s[..cut];
        }

        // Split always yields at least one element, so the fallback is never reached. For example,
        // "abc/?x=1" gives "abc", and "///" gives "".
        return s.TrimEnd('/').Split('/').LastOrDefault() ?? "";
    }

    /// <summary>
    /// Any status other than "invited" is worded as an immediate membership.
    /// </summary>
    public static string InvitedToast(InviteOutcome r, string email) => r.Status != "invited"
        ? $"{email} is a member now"
        : r.Emailed
            ? $"Invite sent to {email}. You can also copy the link."
            : $"Invite created for {email}: copy the link.";

    public static string ResentToast(InviteOutcome r, string email) => r.Emailed
        ? $"Invite sent again to {email}"
        : $"New link made for {email}: copy it.";
}

/// <summary>
/// How many devices plus whether one of them can edit, for one person here
/// </summary>
public sealed record PagePerson(string Id, string Name, string Color, bool CanEdit, int Sessions);

/// <summary>
/// People here
/// </summary>
public static class PresenceRules
{
    /// <summary>
    /// One entry per person other than me, built from the raw presence states.
    /// States that cannot be read are skipped.
    /// </summary>
    public static IReadOnlyList<PagePerson> From(IEnumerable<string> states, string me)
    {
        Dictionary<string, PagePerson> people = [];

        foreach (string state in states)
        {
            try
            {
                using JsonDocument doc = JsonDocument.Parse(state);
                if (!doc.RootElement.TryGetProperty("user", out JsonElement user) ||
                    user.ValueKind != JsonValueKind.Object)
                {
                    continue;
                }

                if (!user.TryGetProperty("id", out JsonElement idEl) ||
                    idEl.ValueKind != JsonValueKind.String)
                {
                    continue;
                }

                string id = idEl.GetString() ?? "";
                // An empty id cannot group sessions, and my own states must not list me, so both
                // are skipped.
                if (id.Length == 0 || id == me)
                {
                    continue;
                }

                // Editing is reported per device; a missing flag counts as editing
                bool editing = !user.TryGetProperty("canEdit", out JsonElement canEdit) ||
                               canEdit.ValueKind != JsonValueKind.False;

                if (people.TryGetValue(id, out PagePerson? existing))
                {
                    // A repeat id is another device of the same person. Sessions goes up and
                    // CanEdit is ORed, while the name and color from the first readable state are
                    // kept.
                    people[id] = existing with { Sessions = existing.Sessions + 1, CanEdit = existing.CanEdit || editing };
                    continue;
                }

                string name = user.TryGetProperty("name", out JsonElement nameEl) &&
                              nameEl.ValueKind == JsonValueKind.String &&
                              !string.IsNullOrEmpty(nameEl.GetString())
                    ? nameEl.GetString()!
                    : "Someone";

                string color = user.TryGetProperty("color", out JsonElement colorEl) &&
                               colorEl.ValueKind == JsonValueKind.String &&
                               colorEl.GetString() is { Length: 7 } hex && hex[0] == '#'
                    ? hex
                    : "#888888";

                people[id] = new PagePerson(id, name, color, editing, 1);
            }
            catch (JsonException)
            {
                // Nobody else's state is worth a crashed page
            }
        }

        // Names are compared by the current culture and ignore case, so "anna" and "Anna" sort
        // together.
        return people.Values.OrderBy(p => p.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    public static string Label(IReadOnlyList<PagePerson> people) => people.Count == 1
        ? $"{people[0].Name} is here"
        : $"{people.Count} people are here";

    /// <summary>
    /// How many chips to draw before the overflow circle.
    /// </summary>
    public static int Shown(int count, int max) => count <= max ? count : max - 1;

    /// <summary>
    /// For example, CanEdit with 3 sessions gives "editing · 3 devices". A single session adds no
    /// device count.
    /// </summary>
    public static string Role(PagePerson p)
        => (p.CanEdit ? "editing" : "viewing") + (p.Sessions > 1 ? $" · {p.Sessions} devices" : "");

    /// <summary>
    /// PagePerson is a record, so this is field-by-field.
    /// </summary>
    public static bool Same(IReadOnlyList<PagePerson> a, IReadOnlyList<PagePerson> b)
        => a.Count == b.Count && a.Zip(b).All(x => x.First == x.Second);
}
