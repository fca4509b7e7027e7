using System;
using Lantedor.Sdk.BridgeGenerator.Attributes;

namespace Lantedor.Sdk.Media.Extension.Implementation
{
    /// <summary>
    ///     Abstract base class used for media extensions. It is implemented by all available media extensions. For more
    ///     information view the available members.
    /// </summary>
    public class MediaExtension : IMediaExtension, IDisposable
    {
        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="MediaExtension" />.
        /// </summary>
        /// <param name="instance">The instance to wrap.</param>
        public MediaExtension(Bridge.IMediaExtension instance)
        {
            // Stored without a null check, so a null instance fails with NullReferenceException on
            // the first forwarded member.
            IMediaExtensionInstance = instance;
        }

        #endregion Constructor

        #region Members

        /// <summary>
        /// Gets IMediaExtension.
        /// </summary>
        protected internal Bridge.IMediaExtension IMediaExtensionInstance { get; protected set; }

        /// <summary>
        /// Gets IHostingContext.
        /// </summary>
        protected internal Contract.IHostingContext IHostingContextInstance { get; protected set; }

        /// <summary>
        ///     Gets / sets a friendly name describing the extension.
        /// </summary>
        public string FriendlyName
        {
            // Reads and writes go straight to the wrapped instance, and nothing is cached here.
            get => IMediaExtensionInstance.FriendlyName;
            set => IMediaExtensionInstance.FriendlyName = value;
        }

        /// <summary>
        ///     Gets / sets the hosting context given by the video player internal API during initialization.
        /// </summary>
        public Contract.IHostingContext HostingContext
        {
            get => IHostingContextInstance;
            set
            {
                // The bridge gets a new wrapper around the value on every set. The local property
                // keeps the unwrapped value, so the getter returns exactly the object that was
                // set.
                IMediaExtensionInstance.HostingContext = new Bridge.Contract.HostingContext(value);
                // This runs only after the bridge accepts the context. If that assignment throws,
                // the getter still returns the previous context.
                IHostingContextInstance = value;
            }
        }

        /// <summary>
        ///     Gets / sets a value indicating whether this extension is hosted remotely or if it runs in the same process as the
        ///     client.
        /// </summary>
        public bool IsHostedRemotely
        {
            get => IMediaExtensionInstance.IsHostedRemotely;
            set => IMediaExtensionInstance.IsHostedRemotely = value;
        }

        #endregion Members

        #region Methods

        /// <summary>
        /// Gets the InitializeExtension().
        /// </summary>
        public void InitializeExtension()
        {
            IMediaExtensionInstance.InitializeExtension();
        }

        /// <summary>
        /// Gets the ResetState().
        /// </summary>
        public void ResetState()
        {
            IMediaExtensionInstance.ResetState();
        }

        /// <summary>
        /// Gets the ReceiveCustomMessage(Contract.CustomMessage message).
        /// </summary>
        public void ReceiveCustomMessage(Contract.CustomMessage message)
        {
            // The message is converted to its bridge form on every call before it is forwarded.
            IMediaExtensionInstance.ReceiveCustomMessage(message.ToBridge());
        }

        /// <summary>
        /// Gets the Dispose().
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs first so an override can still use the wrapped instance before it
            // is disposed. The cast throws InvalidCastException if the wrapped instance does not
            // implement IDisposable.
            Dispose(true);
            ((IDisposable)IMediaExtensionInstance).Dispose();
        }

        /// <summary>
        /// Gets the Dispose(...).
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion Methods
    }
}
