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
    internal static class IAudioPlayerExtensionExtentions
    {
        /// <summary>
        /// Convert from Bridge object to internal format
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in internal format (has event, collection, exception missing)</returns>
        internal static IAudioPlayerExtension ToInternal(
            this Lantedor.Sdk.Media.Extension.Bridge.Audio.IAudioPlayerExtension instance)
        {
            // Each call builds a new adapter. Converting the same bridged instance twice yields
            // two distinct wrappers that subscribe to its events separately.
            return new Lantedor.Sdk.Media.Extension.Bridge.Audio.AudioPlayerExtension(instance);
        }

        /// <summary>
        /// Convert from internal format to Bridge object
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in Bridge format</returns>
        internal static Lantedor.Sdk.Media.Extension.Bridge.Audio.IAudioPlayerExtension ToBridge(
            this IAudioPlayerExtension instance)
        {
            // Reverses ToInternal only. The argument must be an AudioPlayerExtension adapter, or
            // the cast throws InvalidCastException; a null argument throws NullReferenceException.
            return ((Lantedor.Sdk.Media.Extension.Bridge.Audio.AudioPlayerExtension)instance).IAudioPlayerExtensionInstance;
        }
    }
}
