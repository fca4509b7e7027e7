/*
 * Adapts an internal media extension to the bridge IMediaExtension contract by forwarding members
 * to the instance passed to the constructor. FriendlyName, IsHostedRemotely, InitializeExtension
 * and ResetState pass straight through; ReceiveCustomMessage first converts the bridge message
 * with ToInternal. HostingContext is the only member kept on this wrapper instead of forwarded.
 * Dispose runs the overridable Dispose(bool) hook and then disposes the wrapped instance.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge
{  
	using Lantedor.Sdk.Bridge;
	using Lantedor.Sdk.Bridge.Metadata;
	using Lantedor.Sdk.Media.Bridge;
	using Lantedor.Sdk.Media.Extension.Bridge.Audio;
	using Lantedor.Sdk.Media.Extension.Bridge.Export;
	using Lantedor.Sdk.Media.Extension.Bridge.Video;
	using Lantedor.Sdk.Media.Extension.Bridge.Contract;
    using Lantedor.Sdk.Media.Extension;
	using Lantedor.Sdk.Media.Extension.Bridge.Common;

	public class MediaExtension : IMediaExtension
	{
        /// <summary>
        /// Target of every forwarded call; every member except HostingContext reads it, so it must
        /// be non-null before any of them is used.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.IMediaExtension IMediaExtensionInstance { get; protected set; }
        /// <summary>
        /// Backing store for HostingContext; it lives only here, so setting HostingContext never
        /// reaches the wrapped internal extension.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Bridge.Contract.IHostingContext IHostingContextInstance { get; protected set; }
	
		public MediaExtension(Lantedor.Sdk.Media.Extension.IMediaExtension instance) 
		{
            this.IMediaExtensionInstance = instance;
		}

		

		public string FriendlyName 
		{ 
			get
			{
			return IMediaExtensionInstance.FriendlyName;}
			set
			{
			IMediaExtensionInstance.FriendlyName = value;}
		}
		public Lantedor.Sdk.Media.Extension.Bridge.Contract.IHostingContext HostingContext 
		{ 
			get
			{
			return IHostingContextInstance;}
			set
			{
			IHostingContextInstance = value;}
		}
		public bool IsHostedRemotely 
		{ 
			get
			{
			return IMediaExtensionInstance.IsHostedRemotely;}
			set
			{
			IMediaExtensionInstance.IsHostedRemotely = value;}
		}

		

		public void InitializeExtension()
		{
            this.IMediaExtensionInstance.InitializeExtension();
		}

		public void ResetState()
		{
            this.IMediaExtensionInstance.ResetState();
		}

		public void ReceiveCustomMessage(Lantedor.Sdk.Media.Extension.Bridge.Contract.CustomMessage message)
		{
            // The message is converted to its internal form before it reaches the wrapped
            // extension, which never sees the bridge type.
            this.IMediaExtensionInstance.ReceiveCustomMessage(message.ToInternal());
		}

        public void Dispose()
		{
            // Subclass cleanup in Dispose(true) runs first, while the wrapped instance is still
            // undisposed.
            this.Dispose(true);
            this.IMediaExtensionInstance.Dispose();
		}

        /// <summary>
        /// Empty hook for subclasses; this class calls it only with true, from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
		{
		}
	}
}
