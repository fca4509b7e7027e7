using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// An extension contract class is a type (UWP or Winform) that describe a contract 
    /// between the core / media gateway and extension handlers (engines or extension factories)
    /// This type is a factory for MediaExtension.
    /// </summary>
    public interface IExtensionContract : IDisposable
    {
        /// <summary>
        /// Gets if this contract can handle a specific URI 
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        bool IsSpecificUri(Uri source);

        /// <summary>
        /// Gets specific scheme this extension factory supports
        /// </summary>
        string Scheme { get; }

        /// <summary>
        /// Gets the mapping between MediaExtension and client-side implementation
        /// </summary>
        IEnumerable<ExtensionMapping> ExtensionMappings { get; }

        /// <summary>
        /// Indicates that the extension must be created on the main thread.
        /// </summary>
        bool IsDispatcherThreadRequired { get; }
    }
}
