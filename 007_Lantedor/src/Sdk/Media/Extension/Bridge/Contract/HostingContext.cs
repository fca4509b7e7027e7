using System;
using System.Linq;
using System.Reflection;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension.Bridge.Contract
{
    /// <summary>
    /// A class that's used as a helper to create contract instances.
    /// </summary>
    internal class HostingContext : IHostingContext
    {
        /// <summary>
        /// Every member forwards to this instance; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        internal readonly Lantedor.Sdk.Media.Extension.Contract.IHostingContext InternalHostingContext;

        internal HostingContext(Lantedor.Sdk.Media.Extension.Contract.IHostingContext instance)
        {
            InternalHostingContext = instance;
        }

        #region IInstantiater Members

        /// <summary>
        /// Gets the session id.
        /// </summary>
        /// <value>
        /// The session id.
        /// </value>
        public string SessionId
        {
            get { return InternalHostingContext.SessionId; }
        }

        public void RaiseUnhandledException(Exception exception)
        {
            InternalHostingContext.RaiseUnhandledException(exception);
        }

        public IMediaExtension Load(Type type)
        {
            // Only bridge interfaces registered in ExtensionMappingHelper resolve; any other type,
            // including a concrete class, gets null and is rejected.
            Type internalType = ExtensionMappingHelper.GetInternalType(type);
            if (internalType == null)
                throw new NotSupportedException("The type must be an interface that inherits from Sdk.Media.Extension.Bridge.IMediaExtension");

            Lantedor.Sdk.Media.Extension.IMediaExtension internalInstance = InternalHostingContext.Load(internalType);
            // The host hands back its adapter around the author's extension, held in a property of
            // the type asked for: that extension is returned.
            var wrapped = internalInstance?.GetType().GetProperties(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(p => p.PropertyType == type);
            if (wrapped != null)
                return (IMediaExtension)wrapped.GetValue(internalInstance);
            var instance = new MediaExtension(internalInstance);
            return instance;
        }

        public void Unload(IMediaExtension extension)
        {
            // Always throws; unloading is not available through this bridge context.
            throw new NotImplementedException("Can not be called from here.");
        }

        public void PropagateCustomMessage(object content)
        {
            InternalHostingContext.PropagateCustomMessage(content);
        }
        #endregion
    }
}
