using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Controls;

/// The taskbar badge shows the task count, cleared at zero. Packaged-only: the badge
/// updater needs a package identity.
internal static class TaskbarBadge
{
    static int _last = -1;

    public static bool IsPackaged
    {
        get { try { _ = global::Windows.ApplicationModel.Package.Current.Id; return true; } catch { return false; } }
    }

    /// <summary>
    /// Package identity is probed once per process here. IsPackaged probes again on every read.
    /// </summary>
    static readonly Lazy<bool> Packaged = new(() => IsPackaged);

    public static void Set(int count)
    {
        var v = BadgeRules.Value(count);
        // _last starts at -1, so the first call is always sent, even for a count of 0. When
        // unpackaged, _last is never updated.
        if (v == _last || !Packaged.Value) return; // unpackaged: no update manager, nothing to call
        _last = v;
        try
        {
            var updater = global::Windows.UI.Notifications.BadgeUpdateManager.CreateBadgeUpdaterForApplication();
            if (v == 0) { updater.Clear(); return; }
            var doc = new global::Windows.Data.Xml.Dom.XmlDocument();
            doc.LoadXml(AuditRules.BadgeXml(v));
            updater.Update(new global::Windows.UI.Notifications.BadgeNotification(doc));
        }
        catch { _last = -1; } // a failed update is retried on the next call
    }
}
