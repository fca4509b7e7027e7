namespace Lantedor.Sdk.Media.Extension.Bridge.Contract
{
    using System;
    using SdkException = Lantedor.Sdk.SdkException;

    /// <summary>
    /// Adapter presenting a bridged extension contract through the main-API interface. Unlike the
    /// media adapters, it has no events and no hosting context. SdkExceptions from the plug-in are
    /// rethrown wrapped in bridge SdkExceptions.
    /// </summary>
    [Lantedor.Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute(typeof(IExtensionContract))]
    internal class ExtensionContract : Lantedor.Sdk.Media.Extension.Contract.IExtensionContract, System.IDisposable, Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Contract.IExtensionContract>
    {
        /// <summary>
        /// Gets the main interface instance
        /// </summary>
        protected internal IExtensionContract IExtensionContractInstance { get; protected set; }

        /// <summary>
        /// Gets the scheme.
        /// </summary>
        /// <value>The scheme.</value>
        public virtual string Scheme
        {
            get
            {
                try
                {
                    return IExtensionContractInstance.Scheme;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the extension mappings.
        /// </summary>
        /// <value>The extension mappings.</value>
        public virtual System.Collections.Generic.IEnumerable<Lantedor.Sdk.Media.Extension.Contract.ExtensionMapping> ExtensionMappings
        {
            get
            {
                // A null mapping sequence from the plug-in is returned as null rather than
                // converted. The property is read twice: once here and once for the conversion.
                if (IExtensionContractInstance.ExtensionMappings == null)
                {
                    return null;
                }
                try
                {
                    return IExtensionContractInstance.ExtensionMappings.ToInternal();
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether extension should be run in dispatcher thread.
        /// </summary>
        /// <value><c>true</c> if this instance is dispatcher thread; otherwise, <c>false</c>.</value>
        public virtual bool IsDispatcherThreadRequired
        {
            get
            {
                try
                {
                    return IExtensionContractInstance.IsDispatcherThreadRequired;
                }
                catch (SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Stored as given; a null instance fails only when a member is first used.
        /// </summary>
        public ExtensionContract(IExtensionContract instance)
        {
            IExtensionContractInstance = instance;
        }

        /// <summary>
        /// Determines whether the provided uri is supported by the extension.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        ///  <c>true</c> if protocol is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSpecificUri(System.Uri source)
        {
            try
            {
                bool retval = IExtensionContractInstance.IsSpecificUri(source);
                return object.Equals(retval, false) ? false : retval;
            }
            catch (SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Convert from Bridge object to internal format
        /// </summary>
        /// <returns>Object in internal format (has event, collection, exception missing)</returns>
        public Lantedor.Sdk.Media.Extension.Contract.IExtensionContract ToInternal()
        {
            // Already in main-API form, so it returns itself.
            return this;
        }

        ~ExtensionContract()
        {
            // The finalizer does not touch the bridged contract; only an explicit Dispose()
            // releases it.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Disposing the adapter also disposes the bridged contract it wraps.
            IExtensionContractInstance.Dispose();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
