namespace Lantedor
{
    using System;
    using Lantedor.Sdk.Bridge;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Extension;
    using Lantedor.Sdk.Media.Extension.Bridge;
    using Lantedor.Sdk.Media.Extension.Video;
    using Lantedor.Sdk.Media.Video;

    /// <summary>
    /// Extension methods used to convert from internal to a
    /// Bridge compatible object and vice-versa.
    /// </summary>
    internal static class IMotionDetectionExtensionExtentions
    {
        /// <summary>
        /// Convert from Bridge object to internal format
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in internal format (has event, collection, exception missing)</returns>
        internal static IMotionDetectionExtension ToInternal(
            this Lantedor.Sdk.Media.Extension.Bridge.Video.IMotionDetectionExtension instance)
        {
            // Wraps the bridged instance in a new adapter on every call. Two conversions give two
            // adapters, each with its own event subscription.
            return new Lantedor.Sdk.Media.Extension.Bridge.Video.MotionDetectionExtension(instance);
        }

        /// <summary>
        /// Convert from internal format to Bridge object
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in Bridge format</returns>
        internal static Lantedor.Sdk.Media.Extension.Bridge.Video.IMotionDetectionExtension ToBridge(
            this IMotionDetectionExtension instance)
        {
            // Only adapters created by ToInternal can be unwrapped. Another implementation throws
            // InvalidCastException, and null throws NullReferenceException.
            return ((Lantedor.Sdk.Media.Extension.Bridge.Video.MotionDetectionExtension)instance).IMotionDetectionExtensionInstance;
        }
    }
}
