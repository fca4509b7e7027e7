/*
 * Bridge contract describing an extension: its scheme, mappings, whether it needs the dispatcher
 * thread, and URI matching.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Contract
{
	using System;
        using System.Collections.Generic;

    public interface IExtensionContract : IDisposable
	{
		string Scheme { get; }
		IEnumerable<ExtensionMapping> ExtensionMappings {get;}
		bool IsDispatcherThreadRequired {get;}
		bool IsSpecificUri(Uri source);
	}
}
