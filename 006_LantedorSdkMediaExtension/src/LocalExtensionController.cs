/*
 * Hosts a media extension in-process: Create returns the controller's existing extension if one is
 * already held, otherwise builds one through the factory registered for the contract, sets this
 * controller as its hosting context and initializes it, and OnDispose disposes whatever extension
 * the base holds.
 */
namespace Lantedor.Sdk.Media.Extension
{
    using Lantedor.Sdk.Media.Extension.Contract;
    using System;
    using System.Runtime.CompilerServices;

    internal class LocalExtensionController : ExtensionController
    {
        public LocalExtensionController(IExtensionSession session, ContractDeclaration declaration) : base(session, declaration)
        {
        }

        public override IMediaExtension Create(Lantedor.Sdk.Media.Extension.Contract.IExtensionContract contract, Type mediaExtensionType, Type clientImplementationType, string friendlyName)
        {
            if (base.Extension != null)
            {
                return base.Extension;
            }
            IImplementationFactory factory = Lantedor.Sdk.Media.Extension.ImplementationFactoryManager.Instance[contract];
            // The factory gets an empty argument array.
            IMediaExtension extension = (IMediaExtension) factory.Create(mediaExtensionType, new object[0]);
            extension.HostingContext = this;
            extension.FriendlyName = friendlyName;
            extension.IsHostedRemotely = base.Session.IsRemote;
            // Initialization comes last, so the context, name and remote flag are already set when
            // it runs.
            extension.InitializeExtension();
            return extension;
        }

        protected override void OnDispose()
        {
            IDisposable extension = base.Extension;
            // A null extension means there is nothing to release.
            if (extension != null)
            {
                extension.Dispose();
            }
        }
    }
}
