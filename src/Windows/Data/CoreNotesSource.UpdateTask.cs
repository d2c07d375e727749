/*
 * UpdateTask applies a task patch to the local task array at once and raises a change, then sends
 * the same edit to the core and overwrites the local copy with what the core returns. The shared
 * state is _tasks, replaced by cloned arrays, _tasksVersion, bumped on each replacement, and the
 * _details cache. If the core call throws anything other than a cancellation, the workspace's
 * tasks are fetched again to undo the local edit.
 */
namespace Jalrivio.Windows.Data;

using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Jalrivio.Native;

/// <summary>
/// Notes through Jalrivio.Core. Writes apply to a local copy at once and reconcile
/// when the core answers.
/// </summary>
internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    public async void UpdateTask(string id, TaskPatch p)
    {
        var i = Array.FindIndex(_tasks, t => t.Id == id);
        // An unknown id changes nothing and sends nothing to the core.
        if (i < 0) return;
        var was = _tasks[i];
        // The workspace is captured before any await, so the failure path reloads the right
        // workspace.
        var ws = was.WorkspaceId;

        // Null patch fields keep the old value, and clear flags beat values. ClearDue also drops
        // DueTime. Done true stamps CompletedAt with the current UTC time in round-trip format,
        // Done false clears it, and a null Done keeps it.
        var t = was with
        {
            Title = p.Title ?? was.Title,
            Description = p.Description ?? was.Description,
            Done = p.Done ?? was.Done,
            Priority = (byte?)p.Priority ?? was.Priority,
            DueDate = p.ClearDue ? null : (p.DueDate ?? was.DueDate),
            DueTime = (p.ClearDue || p.ClearDueTime) ? null : (p.DueTime ?? was.DueTime),
            TagIds = p.TagIds ?? was.TagIds,
            AssigneeId = p.ClearAssignee ? null : (p.AssigneeId ?? was.AssigneeId),
            CompletedAt = p.Done == true ? DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)
                : p.Done == false ? null : was.CompletedAt,
        };
        // The clone is edited and then swapped in, so anyone holding the old array keeps an
        // unchanged copy.
        var tasks = (Jalrivio.Native.Task[])_tasks.Clone();
        tasks[i] = t;
        _tasks = tasks;
        _tasksVersion++;

        // Team and recurrence are kept only in the details cache, so they are patched only when
        // that entry exists.
        if (_details.TryGetValue(id, out var d0))
        {
            _details[id] = d0 with
            {
                TeamId = p.ClearTeam ? null : (p.TeamId ?? d0.TeamId),
                Recurrence = p.ClearRecurrence ? null : (p.Recurrence ?? d0.Recurrence),
                DueDate = t.DueDate, DueTime = t.DueTime,
            };
        }
        Raise();

        // This method always passes the null/false pairs in these positions, so it never sets
        // those fields.
        var changes = new TaskChanges(p.Title, p.Description, p.Done, (byte?)p.Priority,
                                      p.DueDate, p.ClearDue, p.DueTime, p.ClearDueTime, p.Recurrence, p.ClearRecurrence,
                                      null, false,
                                      p.AssigneeId, p.ClearAssignee, p.TeamId, p.ClearTeam, p.TagIds,
                                      null, false, null, false);
        var failed = false;
        try
        {
            var d = await _session.CallAsync(c => c.UpdateTask(id, changes));
            if (!_disposed)
            {
                _details[id] = d;
                // The index is looked up again because _tasks may have been replaced during the
                // await.
                var j = Array.FindIndex(_tasks, x => x.Id == id);
                if (j >= 0)
                {
                    var arr = (Jalrivio.Native.Task[])_tasks.Clone();
                    arr[j] = arr[j] with { Title = d.Title, Description = d.Description, Done = d.Done,
                                   Priority = d.Priority, DueDate = d.DueDate, DueTime = d.DueTime,
                                   AssigneeId = d.AssigneeId, CompletedAt = d.CompletedAt, UpdatedAt = d.UpdatedAt, TagIds = d.TagIds };
                    _tasks = arr;
                    _tasksVersion++;
                    Raise();
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Cancelled: nothing to reconcile.
        }
        catch (Exception) { failed = true; }
        // Success and cancellation both end here. Only other exceptions reach the reload.
        if (!failed) return;

        // The update failed: take the workspace's tasks again so the local edit is undone.
        try
        {
            var again = await _session.CallAsync(c => c.Tasks(ws));
            if (!_disposed)
            {
                SetWorkspaceTasks(ws, again);
                _tasksVersion++;
                Raise();
            }
        }
        catch (Exception) { }
    }

}
