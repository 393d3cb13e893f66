// Stand-in for the phone: its main thread. One thread runs every posted action, await
// continuation, timer callback and animation frame in turn, as a phone's UI thread does.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Xamarin.Forms.Internals;

namespace HPLCGuide.ConsoleHost
{
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        ManualResetEventSlim whenIdle;

        /// <summary>
        /// Runs on this thread each time the queue runs empty.
        /// </summary>
        public event Action Idle;

        public MainThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "Main thread" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                action();
                if (queue.Count == 0)
                {
                    Idle?.Invoke();
                    whenIdle?.Set();
                    whenIdle = null;
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs the action on this thread and returns once the queue has run empty after it. An
        /// exception of the action is thrown to the caller.
        /// </summary>
        public void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }

            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            queue.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                whenIdle = done;
            });
            done.Wait();
            error?.Throw();
        }

        /// <summary>
        /// Calls back on this thread after each interval for as long as the callback returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(__ =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>
    /// The animation clock: a frame about every 16 ms on the main thread while animations run.
    /// </summary>
    class FrameTicker : Ticker
    {
        readonly MainThread mainThread;
        int run;

        public FrameTicker(MainThread mainThread)
        {
            this.mainThread = mainThread;
        }

        protected override void EnableTimer()
        {
            int thisRun = ++run;
            mainThread.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (thisRun == run)
                    SendSignals(-1);
                return thisRun == run;
            });
        }

        protected override void DisableTimer()
        {
            run++;
        }
    }
}
