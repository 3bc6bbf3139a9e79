// Stand-in for the phone's UI thread: one thread that runs the work posted to it in order, one item at
// a time, and is the SynchronizationContext of that work.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        /// <summary>
        /// Runs on this thread after a piece of work when no other is waiting, so the screen is drawn
        /// once the app has settled.
        /// </summary>
        public Action idle;

        public MainThread()
        {
            thread = new Thread(run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool isCurrent()
        {
            return Thread.CurrentThread == thread;
        }

        public override void Post(SendOrPostCallback work, object state)
        {
            post(() => work(state));
        }

        public void post(Action work)
        {
            try
            {
                queue.Add(work);
            }
            catch (InvalidOperationException)
            {
                // Work posted once the phone is switched off is dropped.
            }
        }

        /// <summary>
        /// Ends the thread once the work posted so far has run.
        /// </summary>
        public void stop()
        {
            queue.CompleteAdding();
            thread.Join();
        }

        void run()
        {
            SetSynchronizationContext(this);
            foreach (Action work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // On a phone this ends the app; here it is shown and the app goes on.
                    Console.Error.WriteLine("! " + e);
                }
                if (queue.Count == 0)
                {
                    idle?.Invoke();
                }
            }
        }
    }
}
