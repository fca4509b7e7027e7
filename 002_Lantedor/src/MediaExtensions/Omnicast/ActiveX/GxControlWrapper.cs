namespace Lantedor.MediaExtensions.Omnicast.ActiveX
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Media;
    using Lantedor.Omnicast.Sdk;
    using Lantedor.Omnicast.Sdk.Advanced;
    using Lantedor.Diagnostics.Logging;

    /// <summary>
    /// This class wraps a GX control and 
    /// added a <see cref="AddRef"/> / <see cref="Release"/> mechanism
    /// Once the reference counter reaches 0, <see cref="ControlCompletelyReleased"/> is raised
    /// </summary>
    internal abstract class GxControlWrapper : IDisposable
    {
        /// <summary>
        /// Wrapper's synchonization root
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// Contains all the proxy owners
        /// </summary>
        private readonly List<object> m_proxyOwners = new List<object>();

        /// <summary>
        /// Raised when there are no more proxy users
        /// </summary>
        public event EventHandler ControlCompletelyReleased;

        /// <summary>
        /// Raised when a proxy have to use this proxy
        /// </summary>
        public event EventHandler ControlInUse;

        /// <summary>
        /// Gets the reference counter.
        /// </summary>
        /// <value>The reference counter.</value>
        public int ReferenceCounter
        {
            get
            {
                lock (m_lock)
                {
                    return m_proxyOwners.Count;
                }
            }
        }


        /// <summary>
        /// Increments the reference counter. This function should be called
        /// each time a proxy needs to use this GX Control.
        /// </summary>
        /// <param name="owner">The object that owns this proxy</param>
        public void AddRef(object owner)
        {
            Boolean inUse = false;

            lock (m_lock)
            {
                // Owners are a set, so a repeated AddRef from one owner counts once and a single
                // Release undoes it.
                if (!m_proxyOwners.Contains(owner))
                {
                    m_proxyOwners.Add(owner);
                }

                // ControlInUse fires only on the change from no owners to one owner.
                if (m_proxyOwners.Count == 1)
                {
                    inUse = true;
                }

            }

            if (inUse)
            {
                // Events are raised outside the lock, so handlers can call back into this wrapper
                // without deadlocking.
                InvokeControlInUse(EventArgs.Empty);
            }
        }


        public abstract void Dispose();


        /// <summary>
        /// Decrements the reference counter for this object. 
        /// </summary>
        public virtual void Release(object owner)
        {
            Boolean inactive = false;

            lock (m_lock)
            {
                // A Release from an unknown owner is ignored, so the count never goes negative and
                // the released event never fires twice.
                if (!m_proxyOwners.Contains(owner))
                {
                    return;
                }

                m_proxyOwners.Remove(owner);

                // ControlCompletelyReleased fires only when the last owner leaves.
                if (m_proxyOwners.Count == 0)
                {
                    inactive = true;
                }
            }

            if (inactive)
            {
                InvokeControlCompletelyReleased(EventArgs.Empty);
            }
        }

        private void InvokeControlCompletelyReleased(EventArgs e)
        {
            // The delegate is copied first so an unsubscribe on another thread between the check
            // and the call cannot cause a null call.
            EventHandler handler = ControlCompletelyReleased;
            if (handler != null) handler(this, e);
        }

        private void InvokeControlInUse(EventArgs e)
        {
            EventHandler handler = ControlInUse;
            if (handler != null) handler(this, e);
        }

    }
}
