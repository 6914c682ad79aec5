// Stands in for Android.App's notifications: the builder keeps what is set, NotificationManager
// keeps the posted notifications (the status bar), a PendingIntent starts its activity when sent.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x8000000
    }

    public class PendingIntent : Java.Lang.Object
    {
        readonly Context context;
        readonly Intent intent;

        PendingIntent(Context context, Intent intent)
        {
            this.context = context;
            this.intent = intent;
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

        public void Send() => context.StartActivity(intent);
    }

    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title", ExtraText = "android.text";

        public Bundle Extras { get; private set; } = new Bundle();
        public PendingIntent ContentIntent { get; private set; }
        public Net.Uri Sound { get; private set; }
        public int Icon { get; private set; }
        public NotificationFlags Flags { get; set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetExtras(Bundle extras) { notification.Extras.PutAll(extras); return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { notification.Extras.PutString(ExtraTitle, title); return this; }
            public Builder SetContentText(string text) { notification.Extras.PutString(ExtraText, text); return this; }
            public Builder SetSound(Net.Uri sound) { notification.Sound = sound; return this; }
            public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }
            public Notification Build() => notification;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        readonly List<global::Android.Service.Notification.StatusBarNotification> posted = new List<global::Android.Service.Notification.StatusBarNotification>();

        public void Notify(int id, Notification notification)
        {
            lock (posted)
            {
                Cancel(id);
                posted.Add(new global::Android.Service.Notification.StatusBarNotification(id, notification));
            }
        }

        public void Cancel(int id)
        {
            lock (posted) posted.RemoveAll(n => n.Id == id);
        }

        public global::Android.Service.Notification.StatusBarNotification[] GetActiveNotifications()
        {
            lock (posted) return posted.ToArray();
        }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object
    {
        public StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }
        public Android.App.Notification Notification { get; }
    }
}
