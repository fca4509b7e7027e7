using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Extension.Bridge.Contract
{
    /// <summary>
    /// CustomMessage Class used in the new CustomMessageEventHandler
    /// </summary>
    public class CustomMessage : IDisposable
    {
        #region Dispose pattern variables

        /// <summary>
        /// Set once by Dispose(bool) so that later Dispose calls, including the finalizer's, do
        /// nothing.
        /// </summary>
        private bool m_disposed;

        #endregion

        #region Properties

        /// <summary>
        /// Message Instance.
        /// </summary>
        protected internal Media.Extension.Contract.CustomMessage CustomMessageInstance { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether the message was sent by the local client or received from the server.
        /// Returns <c>true</c> if the message was sent by the local client.
        /// </summary>
        public bool IsLocal
        {
            // Every member forwards to CustomMessageInstance and rethrows only the internal
            // SdkException as the bridge SdkException; any other exception type passes through
            // unchanged. After Dispose the instance is null, so access throws
            // NullReferenceException, which is not wrapped.
            get
            {
                try
                {
                    return CustomMessageInstance.IsLocal;
                }
                catch (Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    CustomMessageInstance.IsLocal = value;
                }
                catch (Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the message source. Typically the type of the SdkPlugIn which initiated the message.
        /// </summary>
        public Type Source
        {
            get
            {
                try
                {
                    return CustomMessageInstance.Source;
                }
                catch (Sdk.SdkException ex)
                {
                    throw new Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    CustomMessageInstance.Source = value;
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
        /// <param name="instance">The message instance.</param>
        internal CustomMessage(Media.Extension.Contract.CustomMessage instance)
        {
            // Stored as given with no null check. A null instance makes every member fail with an
            // unwrapped NullReferenceException.
            CustomMessageInstance = instance;
        }

        /// <summary>
        /// Constructor used by the Media Extension SDK to create the CustomMessage.
        /// </summary>
        public CustomMessage() : this(new Media.Extension.Contract.CustomMessage())
        {

        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="content">An object that may contain any suitable information. The object must be serializable.</param>
        public CustomMessage(object content) : this(new Media.Extension.Contract.CustomMessage(content))
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the message instance with a new one built from the content and locality of another message.
        /// </summary>
        /// <param name="customMessage">The message to copy.</param>
        internal void InitializeInternal(CustomMessage customMessage)
        {
            // The content is read from the source message before the current instance is replaced.
            // Only content and IsLocal carry over, so Source comes from the new instance's default
            // and not from customMessage.
            CustomMessageInstance = new Media.Extension.Contract.CustomMessage(customMessage.GetContent<object>());
            // This assignment is outside any try block, so an internal SdkException here is not
            // converted to the bridge type.
            CustomMessageInstance.IsLocal = customMessage.IsLocal;
        }

        /// <summary>
        /// Returns the Message content.
        /// </summary>
        /// <typeparam name="T">Message content type.</typeparam>
        /// <returns>The Message content.</returns>
        public T GetContent<T>()
        {
            try
            {
                var content = CustomMessageInstance.GetContent<T>();
                return content;
            }
            catch (Sdk.SdkException ex)
            {
                throw new Sdk.Bridge.SdkException(ex);
            }
        }

        #endregion

        #region Dispose pattern

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CustomMessage()
        {
            // Dispose(false) and Dispose(true) do the same work here, because the object only
            // drops a managed reference.
            Dispose(false);
        }

        /// <summary>
        /// Performs the tasks associated with freeing, releasing, or resetting the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose there is nothing left for the finalizer to do, so it is
            // skipped.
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
                // This releases the reference only; the wrapped message is not disposed here.
                CustomMessageInstance = null;
                m_disposed = true;
            }
        }

        #endregion
    }
}
