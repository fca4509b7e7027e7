// Stub (maker's library): a thread in the multi-threaded apartment that runs the actions pushed to it, in order.
// The safe forms catch what an action throws (and trace it), so one failed call does not end the thread.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Lantedor.Media.Conversion
{
    public class MTAThreadPush
    {
        private readonly BlockingCollection<Action> m_actions = new BlockingCollection<Action>();
        private readonly ManualResetEvent m_initialized = new ManualResetEvent(false);
        private readonly Thread m_thread;

        public MTAThreadPush()
        {
            m_thread = new Thread(Run) { IsBackground = true, Name = "MTAThreadPush" };
            m_thread.SetApartmentState(ApartmentState.MTA);
            m_thread.Start();
        }

        public void WaitForInitialization()
        {
            m_initialized.WaitOne();
        }

        public void BeginInvoke(Action action)
        {
            m_actions.Add(action);
        }

        public void SafeBeginInvoke(Action action)
        {
            m_actions.Add(() => RunSafely(action));
        }

        /// <summary>Runs the action on the thread and waits for it; on the thread itself it runs at once.</summary>
        public void SafeInvoke(Action action)
        {
            if (Thread.CurrentThread == m_thread)
            {
                RunSafely(action);
                return;
            }
            using (var done = new ManualResetEvent(false))
            {
                m_actions.Add(() => { RunSafely(action); done.Set(); });
                done.WaitOne();
            }
        }

        private static void RunSafely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("MTAThreadPush: " + ex);
            }
        }

        private void Run()
        {
            m_initialized.Set();
            foreach (Action action in m_actions.GetConsumingEnumerable())
            {
                action();
            }
        }
    }
}
