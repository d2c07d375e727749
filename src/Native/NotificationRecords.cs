using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;

#pragma warning disable 8625

namespace Jalrivio.Native {
    public record NotificationPage: System.IEquatable<NotificationPage> {
        private readonly AppNotification[] items;
        private readonly uint unread;
        private readonly String? nextBefore;

        public NotificationPage(AppNotification[] Items, uint Unread, String? NextBefore) {
            items = Items;
            unread = Unread;
            nextBefore = NextBefore;
        }

        public AppNotification[] Items {
            get { return items; }
            init { items = value; }
        }

        public uint Unread {
            get { return unread; }
            init { unread = value; }
        }

        public String? NextBefore {
            get { return nextBefore; }
            init { nextBefore = value; }
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("NotificationPage");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(" ");
            }
            builder.Append("}");
            return builder.ToString();
        }

        public virtual bool Equals(NotificationPage? other) {
            return (object)this == (object?)other || (other != null &&
                EqualityContract == other!.EqualityContract &&
                EqualityComparer<AppNotification[]>.Default.Equals(items, other.items) &&
                EqualityComparer<uint>.Default.Equals(unread, other.unread) &&
                EqualityComparer<String?>.Default.Equals(nextBefore, other.nextBefore));
        }

        // Copy constructor for the record.  We generally don't use this, because
        // records are immutable.
        protected NotificationPage(NotificationPage original) {
            items = original.items;
            unread = original.unread;
            nextBefore = original.nextBefore;
        }

        public void Deconstruct(out AppNotification[] Items, out uint Unread, out String? NextBefore) {
            Items = this.Items;
            Unread = this.Unread;
            NextBefore = this.NextBefore;
        }
    }

    class FfiConverterTypeNotificationPage: FfiConverterRustBuffer<NotificationPage> {
        
        public override NotificationPage Read(BigEndianStream stream) {
            return new NotificationPage(
                FfiConverterSequenceTypeAppNotification.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }
        
        public override int AllocationSize(NotificationPage value) {
            return (
                FfiConverterSequenceTypeAppNotification.INSTANCE.AllocationSize(value.Items) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Unread) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.NextBefore)
            );
        }

        public override void Write(NotificationPage value, BigEndianStream stream) {
            FfiConverterSequenceTypeAppNotification.INSTANCE.Write(value.Items, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Unread, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.NextBefore, stream);
        }

        public static FfiConverterTypeNotificationPage INSTANCE = new FfiConverterTypeNotificationPage();
    }
    public record NotificationSettings: System.IEquatable<NotificationSettings> {
        private readonly String timeZone;
        private readonly bool emailEnabled;
        private readonly String defaultReminderTime;
        private readonly bool digestEnabled;
        private readonly String digestTime;

        public NotificationSettings(String TimeZone, bool EmailEnabled, String DefaultReminderTime, bool DigestEnabled, String DigestTime) {
            timeZone = TimeZone;
            emailEnabled = EmailEnabled;
            defaultReminderTime = DefaultReminderTime;
            digestEnabled = DigestEnabled;
            digestTime = DigestTime;
        }

        public String TimeZone {
            get { return timeZone; }
            init { timeZone = value; }
        }

        public bool EmailEnabled {
            get { return emailEnabled; }
            init { emailEnabled = value; }
        }

        public String DefaultReminderTime {
            get { return defaultReminderTime; }
            init { defaultReminderTime = value; }
        }

        public bool DigestEnabled {
            get { return digestEnabled; }
            init { digestEnabled = value; }
        }

        public String DigestTime {
            get { return digestTime; }
            init { digestTime = value; }
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("NotificationSettings");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(" ");
            }
            builder.Append("}");
            return builder.ToString();
        }

        public virtual bool Equals(NotificationSettings? other) {
            return (object)this == (object?)other || (other != null &&
                EqualityContract == other!.EqualityContract &&
                EqualityComparer<String>.Default.Equals(timeZone, other.timeZone) &&
                EqualityComparer<bool>.Default.Equals(emailEnabled, other.emailEnabled) &&
                EqualityComparer<String>.Default.Equals(defaultReminderTime, other.defaultReminderTime) &&
                EqualityComparer<bool>.Default.Equals(digestEnabled, other.digestEnabled) &&
                EqualityComparer<String>.Default.Equals(digestTime, other.digestTime));
        }

        // Copy constructor for the record.  We generally don't use this, because
        // records are immutable.
        protected NotificationSettings(NotificationSettings original) {
            timeZone = original.timeZone;
            emailEnabled = original.emailEnabled;
            defaultReminderTime = original.defaultReminderTime;
            digestEnabled = original.digestEnabled;
            digestTime = original.digestTime;
        }

        public void Deconstruct(out String TimeZone, out bool EmailEnabled, out String DefaultReminderTime, out bool DigestEnabled, out String DigestTime) {
            TimeZone = this.TimeZone;
            EmailEnabled = this.EmailEnabled;
            DefaultReminderTime = this.DefaultReminderTime;
            DigestEnabled = this.DigestEnabled;
            DigestTime = this.DigestTime;
        }
    }

    class FfiConverterTypeNotificationSettings: FfiConverterRustBuffer<NotificationSettings> {
        
        public override NotificationSettings Read(BigEndianStream stream) {
            return new NotificationSettings(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }
        
        public override int AllocationSize(NotificationSettings value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.TimeZone) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.EmailEnabled) +
                FfiConverterString.INSTANCE.AllocationSize(value.DefaultReminderTime) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.DigestEnabled) +
                FfiConverterString.INSTANCE.AllocationSize(value.DigestTime)
            );
        }

        public override void Write(NotificationSettings value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.TimeZone, stream);
            FfiConverterBoolean.INSTANCE.Write(value.EmailEnabled, stream);
            FfiConverterString.INSTANCE.Write(value.DefaultReminderTime, stream);
            FfiConverterBoolean.INSTANCE.Write(value.DigestEnabled, stream);
            FfiConverterString.INSTANCE.Write(value.DigestTime, stream);
        }

        public static FfiConverterTypeNotificationSettings INSTANCE = new FfiConverterTypeNotificationSettings();
    }

}
