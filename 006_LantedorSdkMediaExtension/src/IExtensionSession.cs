/*
 * Session view over media extensions: it looks them up by type and friendly name, lists its
 * contract declarations, removes them by instance or by controller, and relays custom messages in
 * both directions.
 */
using System;
using System.Collections.Generic;

using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension;
using Lantedor.Sdk.Media.Extension.Contract;

using CustomMessageEventArgs=Lantedor.Sdk.Media.Extension.Contract.CustomMessageEventArgs;

namespace Lantedor.Sdk.Media.Extension
{
    internal interface IExtensionSession
    {
        bool IsRemote { get; }

        IMediaExtension Get(Type extensionType, string friendlyName);

        IEnumerable<ContractDeclaration> GetSessionContracts();

        void Remove(IMediaExtension extension);

        void Remove(ExtensionController controller);

        event EventHandler<CustomMessageEventArgs> CustomMessageReceived;

        MediaToken SessionToken { get; }
        /// <summary>
        /// Passes the originating controller along with the message so the source of the message is
        /// known.
        /// </summary>
        void PropagateCustomMessage(ExtensionController source, CustomMessage message);
    }
}
