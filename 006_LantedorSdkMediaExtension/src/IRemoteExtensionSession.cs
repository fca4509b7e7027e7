/*
 * Remote session contract: it holds eligible contract declarations and a settable session token,
 * creates extension services by interface type and friendly name, removes or disposes them by
 * name, and raises closing, custom message and unhandled exception events.
 */
using System;

using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;

using CustomMessageEventArgs=Lantedor.Sdk.Media.Extension.Contract.CustomMessageEventArgs;

namespace Lantedor.Sdk.Media.Extension
{
    internal interface IRemoteExtensionSession
    {
        bool HasEligibleContracts { get; }

        MediaToken SessionToken { get; set; }

        event EventHandler SessionClosing;

        event EventHandler<CustomMessageEventArgs> CustomMessageReceived;

        event EventHandler<SerializableExceptionEventArgs> UnhandledException;

        void SetEligibleContracts(ContractDeclaration[] declarations);

        /// <summary>
        /// TExtension must implement IMediaExtension, so only extension types can be requested; the
        /// result is a string.
        /// </summary>
        string CreateService<TExtension>(string friendlyName) where TExtension : IMediaExtension;

        void Remove(string extensionName);

        void DisposeExtension(string extensionName);

        void CloseSession();

        void PropagateCustomMessage(CustomMessage message);
    }
}
