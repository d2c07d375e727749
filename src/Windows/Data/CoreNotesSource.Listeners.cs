using System;
using System.Linq;
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>The API backend. C# here is a shell; all logic lives in the native core.
/// Every call goes through <see cref="AppSession"/>.</summary>
internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    // ---- Live pages ---------------------------------------------------

    /// <summary>Forwards core's push straight into a live page.
    /// Only the newest snapshot is handed on; older pending ones are dropped.</summary>
    private sealed partial class Listener : LivePageListener
    {
        /// Runs on core's thread. Only posts to the UI thread; never block it
        /// on a UI call.
        public void OnStatus(LiveStatus status)
        {
            // Flush first so any pending snapshot reaches the owner before the status does.
            try { _owner._session.Post(() => { Flush(); _owner.Heard(status, _gen); }); }
            catch { }
        }

        public void OnChange(PageInfo page)
        {
            bool post;
            // Only the first change since the last flush posts one; later ones just replace
            // _pending. Three changes before the UI runs yield one Flush carrying the third.
            lock (_lock) { post = _pending is null; _pending = page; }
            if (!post) return; // a flush is already on its way; it takes the latest

            try { _owner._session.Post(Flush); }
            catch { /* dispatcher gone: app is closing */ }
        }

        /// <summary>UI thread. Hands the newest pending snapshot to the owner.</summary>
        private void Flush()
        {
            PageInfo? snap;
            // Take and clear under the lock so a change arriving after this posts a fresh flush.
            lock (_lock) { snap = _pending; _pending = null; }
            if (snap is not null) _owner.Changed_(snap, _gen);
        }
    }

    // ---- Id remaps / offline (SyncListener) ---------------------------

    /// <summary>Forwards push-sync id remaps (server-minted notebook/section
    /// ids replacing ours) and the offline Enter/Exit handoff onto the UI
    /// thread, where every _session/core call must happen.</summary>
    private sealed class SyncHook(CoreNotesSource owner) : SyncListener
    {
        private readonly CoreNotesSource _owner = owner;

        public void OnIdsRemapped(IdRemap[] remaps)
        {
            var copy = remaps.ToArray(); // out-of-band arg memory dies on return
            // Checked when the post runs, since it can run after Dispose.
            try { _owner._session.Post(() => { if (!_owner._disposed) _owner.ApplyRemaps(copy); }); }
            catch { }
        }

        public void OnOfflineChanged(bool offline)
        {
            try
            {
                _owner._session.Post(() =>
                {
                    if (_owner._disposed) return;
                    // Raise only when IsOffline actually flips.
                    bool was = _owner.IsOffline;
                    _owner._coreOffline = offline;
                    // Coming back online also clears _netDown.
                    if (!offline) _owner._netDown = false;
                    if (was != _owner.IsOffline) _owner.Raise();
                    // Back online: an immediate pull/push beats waiting for the tick.
                    if (!offline && !_owner._syncing) _owner.SyncNow(false);
                });
            }
            catch { }
        }
    }
}
