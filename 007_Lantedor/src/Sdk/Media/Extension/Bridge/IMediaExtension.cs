/*
 * Base bridge contract shared by every media extension: a name, the hosting context, a
 * remote-hosting flag, lifecycle calls and custom messages.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge
{
	using Lantedor.Sdk.Media.Extension.Bridge.Contract;
	using System;

    public interface IMediaExtension : IDisposable
	{
		string FriendlyName { get; set;  }
        Lantedor.Sdk.Media.Extension.Bridge.Contract.IHostingContext HostingContext { get; set;  }
		bool IsHostedRemotely { get; set;  }
		void InitializeExtension();
		void ResetState();
		void ReceiveCustomMessage(CustomMessage message);
	}
}
