using System;
using Lantedor.ServiceModel;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.BridgeGenerator.Attributes;
using CustomMessageEventArgs = Lantedor.Sdk.Media.Extension.Contract.CustomMessageEventArgs;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Provide basic functionality shared by all extension types.
    /// </summary>
    [DontImplement]
    public interface IMediaExtension : IDisposable
    {
        /// <summary>
        /// Gets or sets the friendly name of the extension controller
        /// </summary>
        string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets extension context for unhandled exception, custom communication, ...
        /// </summary>
        [DontImplement]
        IHostingContext HostingContext { get; set; }

        /// <summary>
        /// Gets or sets value indicating if the extension is hosted remotely or client side.
        /// </summary>
        bool IsHostedRemotely { get; set; }

        /// <summary>
        /// Called by the host after extension has been created. Do what ever is required, but restrain from doing
        /// heavy processing.
        /// </summary>
        void InitializeExtension();

        /// <summary>        
        /// Resets the state of the extension to a clean state. <br/>
        /// This is useful when the service is re-used and needs to be reset.  
        /// </summary>
        void ResetState();

        /// <summary>
        /// Allows to receive custom message coming from the client.
        /// </summary>
        /// <param name="message">The custom message sent by the client.</param>
        void ReceiveCustomMessage(CustomMessage message);
    }
}
