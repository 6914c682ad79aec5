// Stands in for Android.Content (Context, Intent, BroadcastReceiver) and Android.Content.Res
// (Resources read from the app's Resource class, ColorStateList): starting an activity goes to the
// activity manager stand-in, a broadcast to the receivers the app declares; system services are
// the stand-ins in this assembly.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        /// <summary>The app's assembly: its Resource class gives the resource ids.</summary>
        internal static Assembly Package = Assembly.GetEntryAssembly();

        public virtual Res.Resources Resources => new Res.Resources(Package);
        public string PackageName => Package?.GetName().Name.ToLowerInvariant();

        public virtual void StartActivity(Intent intent) => ActivitySystem.Start(intent);

        public object GetSystemService(string name) => name == NotificationService ? NotificationManager.Instance : null;

        /// <summary>Delivers the intent (on the UI thread) to the app's receivers whose IntentFilter names its action.</summary>
        public void SendBroadcast(Intent intent) => MainThread.Post(() =>
        {
            foreach (var type in Package.GetTypes())
                if (!type.IsAbstract && typeof(BroadcastReceiver).IsAssignableFrom(type)
                    && type.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                    ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(this, intent);
        });
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
        ClearTop = 0x04000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; }
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            (Extras ??= new Bundle()).PutAll(extras);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (Extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name) => Extras?.GetString(name);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        readonly Assembly package;

        public Resources(Assembly package)
        {
            this.package = package;
        }

        public static Resources System { get; } = new Resources(null);

        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        /// <summary>The id of a resource by name, from the app's Resource class (0 when there is none).</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            foreach (var type in package?.GetTypes() ?? Type.EmptyTypes)
                if (type.Name == "Resource" && type.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1)) is Type kind
                    && kind.GetField(name) is FieldInfo field)
                    return (int)field.GetValue(null);
            return 0;
        }

        public Drawable GetDrawable(int id) => new Drawable { ResourceId = id };
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }
        public int[] Colors { get; }
    }
}

namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int StatePressed = 16842919;
        }
    }
}
