namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    using System;
    using SdkException = Lantedor.Sdk.SdkException;

    /// <summary>
    /// Adapter that presents a bridged pan-tilt-zoom plug-in through the main-API interfaces. It
    /// has no events, so disposal has nothing to detach. SdkExceptions are rethrown wrapped in
    /// bridge SdkExceptions.
    /// </summary>
    [Lantedor.Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute(typeof(IPtzExtension))]
    internal class PtzExtension : Lantedor.Sdk.Media.Extension.Video.IPtzExtension, Lantedor.Sdk.Media.Extension.IMediaExtension, System.IDisposable, Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Video.IPtzExtension>
    {
        /// <summary>
        /// Gets the main interface instance
        /// </summary>
        protected internal IPtzExtension IPtzExtensionInstance { get; protected set; }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>The friendly name.</value>
        public virtual string FriendlyName
        {
            get
            {
                try
                {
                    // Reached through the bridge IMediaExtension cast, like the other inherited
                    // media extension members.
                    return ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IPtzExtensionInstance).FriendlyName;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IPtzExtensionInstance).FriendlyName = value;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Lantedor.Sdk.Media.Extension.IMediaExtension"/> is hosted remotely.
        /// </summary>
        /// <value><c>true</c> if hosted remotely; otherwise, <c>false</c>.</value>
        public virtual bool IsHostedRemotely
        {
            get
            {
                try
                {
                    return ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IPtzExtensionInstance).IsHostedRemotely;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
            set
            {
                try
                {
                    ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IPtzExtensionInstance).IsHostedRemotely = value;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Stored unchecked; a null instance fails only when first used.
        /// </summary>
        public PtzExtension(IPtzExtension instance)
        {
            IPtzExtensionInstance = instance;
        }

        /// <summary>
        /// Controls the PTZ.
        /// </summary>
        /// <param name="commandType">Type of the command.</param>
        /// <param name="arg1">The arg1.</param>
        /// <param name="arg2">The arg2.</param>
        public void ControlPtz(Lantedor.Sdk.PtzCommandType commandType, int arg1, int arg2)
        {
            try
            {
                // Only the command type is converted to its bridge form, inside the try. Both
                // integer arguments are passed through unchanged.
                IPtzExtensionInstance.ControlPtz(commandType.ToBridge(), arg1, arg2);
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Initializes the extension. Called after the extension has been instantiated.
        /// </summary>
        public void InitializeExtension()
        {
            try
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IPtzExtensionInstance).InitializeExtension();
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Resets the state of the extension.
        /// </summary>
        public void ResetState()
        {
            try
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IPtzExtensionInstance).ResetState();
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Receives the custom message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ReceiveCustomMessage(Lantedor.Sdk.Media.Extension.Contract.CustomMessage message)
        {
            try
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension)IPtzExtensionInstance).ReceiveCustomMessage(message.ToBridge());
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Converts the Bridge object to an object in the main API
        /// </summary>
        /// <returns>The main API object</returns>
        public Lantedor.Sdk.Media.Extension.Video.IPtzExtension ToInternal()
        {
            // Returns itself, since the adapter already implements the main-API interface.
            return this;
        }

        ~PtzExtension()
        {
            // The finalizer calls only the Dispose(false) hook and never disposes the plug-in.
            Dispose(false);
        }
    
        public void Dispose()
        {
            Dispose(true);
            // The adapter owns the plug-in: after the subclass hook runs, the plug-in is disposed
            // too.
            IPtzExtensionInstance.Dispose();
        }
    
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Gets the main interface instance
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Contract.IHostingContext IHostingContextInstance { get; protected set; }

        /// <summary>
        /// Gets or sets the hosting context.
        /// </summary>
        /// <value>The hosting context.</value>
        public virtual Lantedor.Sdk.Media.Extension.Contract.IHostingContext HostingContext
        {
            get
            {
                // Gives back the context last assigned through this adapter, or null if none was
                // assigned, without asking the plug-in.
                return IHostingContextInstance;
            }
            set
            {
                ((Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension) IPtzExtensionInstance).HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                // Cached only once the plug-in has accepted the wrapped context; its exceptions
                // propagate without wrapping.
                IHostingContextInstance = value;
            }
        }
    }
}
