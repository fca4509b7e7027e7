/*
 * Turns a URI into a Guid by parsing the URI's host component.
 */
using System;

namespace Lantedor.Media.Extensions.Omnicast
{
    static class ConversionHelper
    {
        internal static Guid GetGuidFromUri(Uri uri)
        {
            // The Guid constructor throws FormatException when the host isn't Guid-formatted.
            return new Guid(uri.Host);
        }
    }
}
