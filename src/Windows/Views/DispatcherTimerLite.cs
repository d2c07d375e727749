using System;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Single-shot delayed-start timer wrapping Microsoft.UI.Xaml.DispatcherTimer.
/// Each Restart pushes the firing back by the full interval (debounce), so the
/// action only runs once the restarts have stopped.
/// </summary>
internal sealed class DispatcherTimerLite
{
    private readonly Microsoft.UI.Xaml.DispatcherTimer _t = new();

    public DispatcherTimerLite(int ms, Action fire)
    {
        _t.Interval = TimeSpan.FromMilliseconds(ms);
        _t.Tick += (_, _) =>
        {
            // Stopping before fire keeps it single-shot, and lets fire call Restart without being
            // cancelled.
            _t.Stop();
            fire();
        };
    }

    /// <summary>
    /// Stopping first restarts the countdown at the full interval.
    /// </summary>
    public void Restart() { _t.Stop(); _t.Start(); }
    public void Stop() => _t.Stop();
}
