namespace Lantedor
{
    using System;
    using Lantedor.Sdk.Bridge;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Extension.Bridge;
    using Lantedor.Sdk.Media.Extension.Contract;

    /// <summary>
    /// Extension methods used to convert from internal to a
    /// Bridge compatible object and vice-versa.
    /// </summary>
    internal static class IExtensionContractExtentions
    {
        /// <summary>
        /// Convert from Bridge object to internal format
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in internal format (has event, collection, exception missing)</returns>
        internal static IExtensionContract ToInternal(
            this Lantedor.Sdk.Media.Extension.Bridge.Contract.IExtensionContract instance)
        {
            // Creates a new ExtensionContract adapter on each call around the given bridged
            // instance.
            return new Lantedor.Sdk.Media.Extension.Bridge.Contract.ExtensionContract(instance);
        }

        /// <summary>
        /// Convert from internal format to Bridge object
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in Bridge format</returns>
        internal static Lantedor.Sdk.Media.Extension.Bridge.Contract.IExtensionContract ToBridge(
            this IExtensionContract instance)
        {
            // Expects an adapter produced by ToInternal. Other implementations throw
            // InvalidCastException, and null throws NullReferenceException.
            return ((Lantedor.Sdk.Media.Extension.Bridge.Contract.ExtensionContract)instance).IExtensionContractInstance;
        }
    }
}
