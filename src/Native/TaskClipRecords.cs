/*
 * Converts task clipboard records to and from a byte stream and declares the TaskClipData and
 * TaskDetail records. Each converter handles its fields in one fixed sequence across Read,
 * AllocationSize and Write. AllocationSize adds up each field's encoded size so that a buffer can
 * be sized before Write fills it. Read has to take fields in exactly the order Write put them,
 * because nothing in the stream marks where one field ends and the next begins.
 */
using System;
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text.Json;
using System.Net.Http;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;

namespace Jalrivio.Native {
    /// <summary>
    /// Encodes a TaskClip as seven fields in this order: op, task ids, workspace id, account id,
    /// server, from-page id and fragment. The three optional strings use the optional-string
    /// converter, which lets them carry null.
    /// </summary>
    class FfiConverterTypeTaskClip: FfiConverterRustBuffer<TaskClip> {
        /// <summary>
        /// This single shared instance is used everywhere, and it keeps no per-call state.
        /// </summary>
        public static FfiConverterTypeTaskClip INSTANCE = new FfiConverterTypeTaskClip();

        /// <summary>
        /// C# evaluates constructor arguments from left to right, so the seven reads consume the
        /// stream in the same order the record's constructor takes its fields.
        /// </summary>
        public override TaskClip Read(BigEndianStream stream) {
            return new TaskClip(
                FfiConverterTypeTaskClipOp.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The total must cover every byte that Write emits. For example, adding a field to Write
        /// without also adding its size here would leave the computed size too small.
        /// </summary>
        public override int AllocationSize(TaskClip value) {
             return 
                FfiConverterTypeTaskClipOp.INSTANCE.AllocationSize(value.Op) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.TaskIds) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.WorkspaceId) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.AccountId) +
                FfiConverterString.INSTANCE.AllocationSize(value.Server) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.FromPageId) +
                FfiConverterString.INSTANCE.AllocationSize(value.FragmentWithoutTasks);
        }

        /// <summary>
        /// This uses the same field order as Read. Swapping any two lines here would make Read give
        /// values to the wrong properties or fail partway through the stream.
        /// </summary>
        public override void Write(TaskClip value, BigEndianStream stream) {
                FfiConverterTypeTaskClipOp.INSTANCE.Write(value.Op, stream);
                FfiConverterSequenceString.INSTANCE.Write(value.TaskIds, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.WorkspaceId, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.AccountId, stream);
                FfiConverterString.INSTANCE.Write(value.Server, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.FromPageId, stream);
                FfiConverterString.INSTANCE.Write(value.FragmentWithoutTasks, stream);
        }
    }


    
    /// <summary>
    /// This positional record compares instances by value, field by field.
    /// </summary>
    public record TaskClipData(
        string Json, 
        string Html, 
        string Text
    ): System.IEquatable<TaskClipData>
    {
    }

        /// <summary>
        /// Encodes the three strings in the order Json, Html, Text. A string's encoded size depends
        /// on its contents, so AllocationSize differs from one value to the next.
        /// </summary>
        class FfiConverterTypeTaskClipData: FfiConverterRustBuffer<TaskClipData> {
        public static FfiConverterTypeTaskClipData INSTANCE = new FfiConverterTypeTaskClipData();

        public override TaskClipData Read(BigEndianStream stream) {
            return new TaskClipData(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(TaskClipData value) {
             return 
                FfiConverterString.INSTANCE.AllocationSize(value.Json) +
                FfiConverterString.INSTANCE.AllocationSize(value.Html) +
                FfiConverterString.INSTANCE.AllocationSize(value.Text);
        }

        public override void Write(TaskClipData value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.Json, stream);
                FfiConverterString.INSTANCE.Write(value.Html, stream);
                FfiConverterString.INSTANCE.Write(value.Text, stream);
        }
    }


    
    /// <summary>
    /// BoxId and HasNotes have default values, so callers can build a TaskDetail without passing
    /// them. They then get null and false.
    /// </summary>
    public record TaskDetail(
        string Id, 
        string WorkspaceId, 
        string Title, 
        string Description, 
        bool Done, 
        byte Priority, 
        string DueDate, 
        string DueTime, 
        TaskRecurrence Recurrence, 
        string ReminderAt, 
        string AssigneeId, 
        string AssignedBy, 
        string CreatedBy, 
        string CompletedBy, 
        string PageId, 
        string ParentId, 
        string TeamId, 
        string[] TagIds, 
        uint? ChecklistDone, 
        uint? ChecklistTotal, 
        string CompletedAt, 
        string CreatedAt, 
        string UpdatedAt, 
        bool Locked, 
        string? BoxId = null, 
        bool HasNotes = false
    ): System.IEquatable<TaskDetail>
    {
    }
}
