/*
 * Tracks which distinct owners hold a control, raising ControlInUse when the owner set reaches one
 * and ControlCompletelyReleased when it drops to zero. AddRef and Release change the owner list
 * under one lock and decide there whether to notify. They raise the event only after leaving the
 * lock, so handlers run without it held. Dispose is left to subclasses.
 */
namespace Lantedor.Media.Extensions.Omnicast.ActiveX
{
    using System;
    using System.Collections.Generic;

    abstract class GxControlWrapper : IDisposable
    {
        private readonly object m_lock = new object();
        /// <summary>
        /// Owners are matched with List.Contains, so each distinct owner counts once however often
        /// it calls AddRef.
        /// </summary>
        private readonly List<object> m_proxyOwners = new List<object>();

        public event EventHandler ControlCompletelyReleased;

        public event EventHandler ControlInUse;

        public abstract void Dispose();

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

        public void AddRef(object owner)
        {
            bool raiseInUse = false;
            lock (m_lock)
            {
                if (!m_proxyOwners.Contains(owner))
                {
                    m_proxyOwners.Add(owner);
                }
                // True whenever exactly one owner is held after this call, so a repeated AddRef by
                // that sole owner raises ControlInUse again.
                if (m_proxyOwners.Count == 1)
                {
                    raiseInUse = true;
                }
            }
            if (raiseInUse)
            {
                InvokeControlInUse(EventArgs.Empty);
            }
        }

        public virtual void Release(object owner)
        {
            bool raiseReleased = false;
            lock (m_lock)
            {
                // An unknown or already released owner leaves the list and the events untouched.
                if (!m_proxyOwners.Contains(owner))
                {
                    return;
                }
                m_proxyOwners.Remove(owner);
                if (m_proxyOwners.Count == 0)
                {
                    raiseReleased = true;
                }
            }
            if (raiseReleased)
            {
                InvokeControlCompletelyReleased(EventArgs.Empty);
            }
        }

        void InvokeControlCompletelyReleased(EventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null reference.
            EventHandler handler = ControlCompletelyReleased;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        void InvokeControlInUse(EventArgs e)
        {
            EventHandler handler = ControlInUse;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
