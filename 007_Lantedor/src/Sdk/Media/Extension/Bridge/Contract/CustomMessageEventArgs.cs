using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Extension.Bridge.Contract
{
    /// <summary>
    /// Class that contains the arguments for the CustomMessageEventHandler.
    /// </summary>
    public class CustomMessageEventArgs : EventArgs, IDisposable
    {
        #region Dispose pattern variables

        /// <summary>
        /// Makes Dispose idempotent; set once and never reset.
        /// </summary>
        private bool m_disposed;

        #endregion

        #region Properties

        /// <summary>
        /// Message Instance.
        /// </summary>
        protected internal Media.Extension.Contract.CustomMessageEventArgs CustomMessageEventArgsInstance { get; protected set; }

        /// <summary>
        /// The new Custom Message.
        /// </summary>
        public CustomMessage Message
        {
            get
            {
                // This null check sits outside the try block. A missing message yields null
                // instead of a converted wrapper.
                if (CustomMessageEventArgsInstance.Message == null)
                {
                    return null;
                }
                try
                {
                    // Each read converts through ToBridge; errors from that conversion are also
                    // rethrown as the bridge SdkException.
                    return CustomMessageEventArgsInstance.Message.ToBridge();
                }
                catch (Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Internal Constructor.
        /// </summary>
        /// <param name="instance">The message eventsargs instance.</param>
        internal CustomMessageEventArgs(Media.Extension.Contract.CustomMessageEventArgs instance)
        {
            // Stored as given with no null check. After Dispose this is null, and Message then
            // throws an unwrapped NullReferenceException.
            CustomMessageEventArgsInstance = instance;
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="message">Message used to initialize the event args properties.</param>
        public CustomMessageEventArgs(CustomMessage message) : this(new Media.Extension.Contract.CustomMessageEventArgs(message.ToInternal()))
        {

        }

        /// <summary>
        /// Constructor used by the Media Extension SDK to create the CustomMessageEventArgs.
        /// </summary>
        public CustomMessageEventArgs() : this(new Media.Extension.Contract.CustomMessageEventArgs())
        {

        }

        #endregion

        #region Dispose pattern

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CustomMessageEventArgs()
        {
            // Only a managed reference is cleared, so finalizer and explicit disposal do identical
            // work.
            Dispose(false);
        }

        /// <summary>
        /// Performs the tasks associated with freeing, releasing, or resetting the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs the tasks associated with freeing, releasing, or resetting the object. Can be overriden in derived classes.
        /// </summary>
        /// <param name="disposing">If set to true, the method is called explicitely or implicitly. If set to false, the method is called by the garbage collector.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // The wrapped event args are not disposed; only the reference is released.
                CustomMessageEventArgsInstance = null;
                m_disposed = true;
            }
        }

        #endregion
    }

}
