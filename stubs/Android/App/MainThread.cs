// Stands in for Android's main (UI) looper thread: one dedicated thread with a SynchronizationContext
// that counts posted work and pending async-void operations, so a caller can wait until the app is idle.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Android.App
{
    public static class MainThread
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<Exception> errors = new List<Exception>();
        static int busy, operations;
        static readonly Thread thread;

        /// <summary>Async-void operations that wait for the user (an open alert); idle does not wait for them.</summary>
        public static int UserWaits;

        /// <summary>Runs on the UI thread after each piece of work (the Forms platform's page lifecycle).</summary>
        internal static Action AfterWork;

        static MainThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static bool IsMainThread => Thread.CurrentThread == thread;

        public static void Post(Action action)
        {
            lock (gate) { queue.Enqueue(action); Monitor.PulseAll(gate); }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext());
            while (true)
            {
                Action action;
                lock (gate)
                {
                    while (queue.Count == 0) Monitor.Wait(gate);
                    action = queue.Dequeue();
                    busy++;
                }
                try { action(); AfterWork?.Invoke(); }
                catch (Exception e) { lock (gate) errors.Add(e); Console.Error.WriteLine(e); }
                lock (gate) { busy--; Monitor.PulseAll(gate); }
            }
        }

        public static void Run(Action action)
        {
            Post(action);
            WaitIdle();
        }

        public static void Run(Func<Task> action) => Run((Action)(async () => await action()));

        /// <summary>Waits (at most a minute) until no work is posted and no async-void operation is pending (except those waiting for the user), then rethrows a UI-thread exception.</summary>
        static void WaitIdle()
        {
            var end = DateTime.UtcNow.AddMinutes(1);
            lock (gate)
            {
                while ((queue.Count > 0 || busy > 0 || operations > Volatile.Read(ref UserWaits)) && DateTime.UtcNow < end)
                    Monitor.Wait(gate, 100);
                if (errors.Count > 0)
                {
                    var e = errors[0];
                    errors.Clear();
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
                }
            }
        }

        class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    MainThread.Post(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                    done.Wait();
                    if (error != null) throw error;
                }
            }

            public override void OperationStarted() { lock (gate) operations++; }

            public override void OperationCompleted() { lock (gate) { operations--; Monitor.PulseAll(gate); } }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
