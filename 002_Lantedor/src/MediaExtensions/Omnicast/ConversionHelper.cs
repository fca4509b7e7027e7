namespace Lantedor.MediaExtensions.Omnicast
{
    using System;
    using Lantedor.Omnicast.Sdk;

    static class ConversionHelper
    {
        /// <summary>
        /// Gets the <see cref="Guid"/> from the URI's host.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns>The <see cref="Guid"/> corresponding to the URI.</returns>
        internal static Guid GetGuidFromUri(Uri uri)
        {
            // The host must parse as a Guid, so a URI whose host is not a Guid makes the
            // constructor throw a FormatException.
            return new Guid(uri.Host);
        }                
    }
}
