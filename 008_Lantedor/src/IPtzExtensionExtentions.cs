namespace Lantedor
{
    using System;
    using Lantedor.Sdk;
    using Lantedor.Sdk.Bridge;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Extension;
    using Lantedor.Sdk.Media.Extension.Bridge;
    using Lantedor.Sdk.Media.Extension.Video;

    /// <summary>
    /// Extension methods used to convert from internal to a
    /// Bridge compatible object and vice-versa.
    /// </summary>
    internal static class IPtzExtensionExtentions
    {
        /// <summary>
        /// Convert from Bridge object to internal format
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in internal format (has event, collection, exception missing)</returns>
        internal static IPtzExtension ToInternal(
            this Lantedor.Sdk.Media.Extension.Bridge.Video.IPtzExtension instance)
        {
            // Each call produces a new PtzExtension around the bridged instance.
            return new Lantedor.Sdk.Media.Extension.Bridge.Video.PtzExtension(instance);
        }

        /// <summary>
        /// Convert from internal format to Bridge object
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in Bridge format</returns>
        internal static Lantedor.Sdk.Media.Extension.Bridge.Video.IPtzExtension ToBridge(
            this IPtzExtension instance)
        {
            // Undoes ToInternal. The argument must be a PtzExtension adapter, or the cast throws
            // InvalidCastException; null throws NullReferenceException.
            return ((Lantedor.Sdk.Media.Extension.Bridge.Video.PtzExtension)instance).IPtzExtensionInstance;
        }
    }
}
