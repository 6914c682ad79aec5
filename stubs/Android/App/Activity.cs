// Stands in for Android.App's activities, services and application context, and for what the
// system's activity manager does with them: starting an activity (posted to the UI thread, as the
// system delivers it) creates it and runs OnCreate, OnStart and OnResume with its intent; the one
// below is paused; LaunchMode SingleTask hands the intent to the running instance (OnNewIntent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum LaunchMode
    {
        Multiple,
        SingleTask = 2
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Service : Context
    {
    }

    public abstract class IntentService : Service
    {
        protected abstract void OnHandleIntent(Intent intent);

        internal void HandleIntent(Intent intent) => OnHandleIntent(intent);
    }

    public class Activity : Context
    {
        internal bool Resumed, Started, Finishing;

        public Intent Intent { get; set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public void Finish() => ActivitySystem.Finish(this);
    }

    /// <summary>What the system does with activities: the back stack, launch, sleep and resume.</summary>
    public static class ActivitySystem
    {
        static readonly List<Activity> stack = new List<Activity>();

        public static Activity Top => stack.LastOrDefault();
        public static IReadOnlyList<Activity> Activities => stack.ToArray();

        /// <summary>Starts the activity of the app marked MainLauncher, as the launcher does.</summary>
        public static void Launch(Assembly package)
        {
            Context.Package = package;
            var type = package.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application.Context.StartActivity(new Intent(Application.Context, type));
        }

        internal static void Start(Intent intent) => MainThread.Post(() =>
        {
            var running = intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTask
                ? stack.LastOrDefault(a => a.GetType() == intent.Component && !a.Finishing) : null;
            if (running != null)
            {
                while (Top != running) Destroy(Top);
                running.OnNewIntent(intent);
                Resume(running);
                return;
            }
            if (Top != null) Pause(Top);
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            stack.Add(activity);
            activity.OnCreate(null);
            if (activity.Finishing) Destroy(activity);
            else if (activity == Top) Resume(activity);
        });

        internal static void Finish(Activity activity)
        {
            activity.Finishing = true;
            if (activity.Started) MainThread.Post(() => { Destroy(activity); if (Top != null) Resume(Top); });
        }

        static void Destroy(Activity activity)
        {
            Pause(activity);
            stack.Remove(activity);
        }

        static void Pause(Activity activity)
        {
            if (!activity.Resumed) return;
            activity.Resumed = false;
            activity.OnPause();
        }

        static void Resume(Activity activity)
        {
            if (activity.Resumed) return;
            activity.Started = activity.Resumed = true;
            activity.OnStart();
            activity.OnResume();
        }

        /// <summary>The screen goes off or another app comes to the front.</summary>
        public static void Sleep() => MainThread.Post(() => { if (Top != null) Pause(Top); });

        /// <summary>The app comes back to the front.</summary>
        public static void Wake() => MainThread.Post(() => { if (Top != null) Resume(Top); });

        /// <summary>Settings' "Force stop": the app's activities are gone at once, without callbacks.</summary>
        public static void ForceStop() => MainThread.Post(stack.Clear);

        /// <summary>The back key.</summary>
        public static void Back() => MainThread.Post(() => Top?.OnBackPressed());
    }
}
