// Stub (maker's library): an IAsyncResult completed by its owner with a value; the callback runs on completion.
using System;
using System.Threading;

namespace Lantedor
{
    public class AsyncResult<T> : IAsyncResult
    {
        private readonly AsyncCallback m_callback;
        private readonly ManualResetEvent m_completed = new ManualResetEvent(false);

        public AsyncResult(AsyncCallback callback, object state)
        {
            m_callback = callback;
            AsyncState = state;
        }

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return m_completed; } }
        public bool CompletedSynchronously { get; private set; }
        public bool IsCompleted { get; private set; }
        public T Result { get; private set; }

        public void Complete(T result)
        {
            Result = result;
            IsCompleted = true;
            CompletedSynchronously = true;
            m_completed.Set();
            m_callback?.Invoke(this);
        }
    }
}
