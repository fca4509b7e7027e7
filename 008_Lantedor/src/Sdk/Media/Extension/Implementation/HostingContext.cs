using System;
using Lantedor.Sdk.Media.Extension.Bridge.Contract;
using Lantedor.Sdk.BridgeGenerator.Attributes;

namespace Lantedor.Sdk.Media.Extension.Implementation
{
    /// <summary>
    /// Hosting context, which is part of the context given by the video player internal API to every media extension during initialization.
    /// </summary>
    public class HostingContext : Contract.IHostingContext
    {
        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="HostingContext" />.
        /// </summary>
        /// <param name="instance">The instance to wrap.</param>
        internal HostingContext(Contract.IHostingContext instance)
        {
            // Stored without a null check, so a null instance fails only on the first forwarded
            // call.
            IHostingContextInstance = instance;
        }

        #endregion Constructor

        #region Members

        /// <summary>
        /// Gets IClientHostingContext.
        /// </summary>
        protected internal Bridge.Contract.IHostingContext IClientHostingContextInstance { get; protected set; }

        /// <summary>
        /// Gets IHostingContext.
        /// </summary>
        protected internal Contract.IHostingContext IHostingContextInstance { get; protected set; }

        /// <summary>
        ///     Gets the session GUID used to write logs to the debug file.
        /// </summary>
        public string SessionId => IClientHostingContextInstance != null ? IClientHostingContextInstance.SessionId : IHostingContextInstance.SessionId;

        #endregion Members

        #region Methods

        /// <summary>
        ///     Notifies the plugin host that an exception was thrown in an extension.
        /// </summary>
        /// <param name="exception">Exception occurred.</param>
        public void RaiseUnhandledException(System.Exception exception)
        {
            // The exception is forwarded as is, with no wrapping or conversion, so the receiver
            // gets the extension's own exception object and type.
            IHostingContextInstance.RaiseUnhandledException(exception);
        }

        /// <summary>
        ///     Unloads an extension and releases all the externally used references.
        /// </summary>
        /// <param name="extension">Extension instance.</param>
        public void Unload(IMediaExtension extension)
        {
        }

        /// <summary>
        ///     Notifies the extension bridge that an extension propagated a custom message.
        /// </summary>
        /// <param name="content">Payload to be sent in the custom message.</param>
        public void PropagateCustomMessage(object content)
        {
            // The payload is passed on with no conversion to a bridge form, unlike CustomMessage
            // values elsewhere in these wrappers.
            IHostingContextInstance.PropagateCustomMessage(content);
        }

        /// <summary>
        /// Gets the Load(Type type).
        /// </summary>
        public IMediaExtension Load(Type type)
        {
            // The loaded extension is returned without wrapping, so callers get whatever type the
            // wrapped context produced.
            return IHostingContextInstance.Load(type);
        }

        #endregion Methods
    }
}
