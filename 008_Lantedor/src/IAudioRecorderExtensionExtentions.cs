namespace Lantedor
{
    using System;
    using Lantedor.Sdk.Bridge;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Extension;
    using Lantedor.Sdk.Media.Extension.Audio;
    using Lantedor.Sdk.Media.Extension.Bridge;

    /// <summary>
    /// Extension methods used to convert from internal to a
    /// Bridge compatible object and vice-versa.
    /// </summary>
    internal static class IAudioRecorderExtensionExtentions
    {
        /// <summary>
        /// Convert from Bridge object to internal format
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in internal format (has event, collection, exception missing)</returns>
        internal static IAudioRecorderExtension ToInternal(
            this Lantedor.Sdk.Media.Extension.Bridge.Audio.IAudioRecorderExtension instance)
        {
            // A new recorder adapter is built on every call, so wrappers of one bridged instance
            // are never shared or compared equal.
            return new Lantedor.Sdk.Media.Extension.Bridge.Audio.AudioRecorderExtension(instance);
        }

        /// <summary>
        /// Convert from internal format to Bridge object
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in Bridge format</returns>
        internal static Lantedor.Sdk.Media.Extension.Bridge.Audio.IAudioRecorderExtension ToBridge(
            this IAudioRecorderExtension instance)
        {
            // Valid only for adapters produced by ToInternal. Any other implementation fails the
            // cast, and null fails on the property access.
            return ((Lantedor.Sdk.Media.Extension.Bridge.Audio.AudioRecorderExtension)instance).IAudioRecorderExtensionInstance;
        }
    }
}
