/*
 * Services the host gives an extension: a session id, exception reporting, loading and unloading
 * other media extensions by type, and sending custom messages.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Contract
{
	using Lantedor.Sdk.Media.Extension.Bridge;
	using System;

    public interface IHostingContext
	{
		string SessionId {get;}
		void RaiseUnhandledException(Exception exception);
        Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension Load(Type type);				
		void Unload(Lantedor.Sdk.Media.Extension.Bridge.IMediaExtension extension);
		void PropagateCustomMessage(object content);
	}
}
