namespace Lantedor
{
    using System;
    using Lantedor.Sdk.Bridge;
    using Lantedor.Sdk.Media.Bridge;
    using Lantedor.Sdk.Media.Extension;
    using Lantedor.Sdk.Media.Extension.Bridge;
    using Lantedor.Sdk.Media.Extension.Export;

    /// <summary>
    /// Extension methods used to convert from internal to a
    /// Bridge compatible object and vice-versa.
    /// </summary>
    internal static class IExportExtensionExtentions
    {
        /// <summary>
        /// Convert from Bridge object to internal format
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in internal format (has event, collection, exception missing)</returns>
        internal static IExportExtension ToInternal(
            this Lantedor.Sdk.Media.Extension.Bridge.Export.IExportExtension instance)
        {
            // Every conversion creates a fresh ExportExtension around the same bridged instance.
            return new Lantedor.Sdk.Media.Extension.Bridge.Export.ExportExtension(instance);
        }

        /// <summary>
        /// Convert from internal format to Bridge object
        /// </summary>
        /// <param name="instance">The object to convert</param>
        /// <returns>Object in Bridge format</returns>
        internal static Lantedor.Sdk.Media.Extension.Bridge.Export.IExportExtension ToBridge(
            this IExportExtension instance)
        {
            // Unwraps the adapter's bridged instance. Passing anything other than an
            // ExportExtension adapter throws InvalidCastException, and null throws
            // NullReferenceException.
            return ((Lantedor.Sdk.Media.Extension.Bridge.Export.ExportExtension)instance).IExportExtensionInstance;
        }
    }
}
