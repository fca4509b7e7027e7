/*
 * Converts whole lists of AsfProfile, DateTimeRange and PlaybackRange between SDK and bridge
 * element types by applying each element's own ToInternal or ToBridge. None of these methods
 * carries BridgeConversion, so GeneralSdkBridgeConverter does not register them and callers must
 * invoke them directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lantedor
{
    internal static class ListExtentions
    {
        /// <summary>
        /// A null list gives null; otherwise the result is a new list of the same length and order,
        /// so an empty list yields an empty one.
        /// </summary>
        internal static List<Lantedor.Sdk.Media.Export.AsfProfile> ToInternal(this List<Lantedor.Sdk.Media.Bridge.Export.AsfProfile> instance)
        {
             if (instance == null)
             {
                return null;
             }
             // Each element goes through its own type's ToInternal extension, so a null element is
             // handled however that method handles it.
             return instance.Select(i => i.ToInternal()).ToList();
        }
        /// <summary>
        /// Mirrors the method above but produces bridge elements; the input list itself is not
        /// modified.
        /// </summary>
        internal static List<Lantedor.Sdk.Media.Bridge.Export.AsfProfile> ToBridge (this List<Lantedor.Sdk.Media.Export.AsfProfile> instance)
        {
             if (instance == null)
             {
                return null;
             }
             return instance.Select(i => i.ToBridge()).ToList();
        }
        internal static List<Lantedor.Sdk.Media.DateTimeRange> ToInternal(this List<Lantedor.Sdk.Media.Bridge.DateTimeRange> instance)
        {
             if (instance == null)
             {
                return null;
             }
             return instance.Select(i => i.ToInternal()).ToList();
        }
        internal static List<Lantedor.Sdk.Media.Bridge.DateTimeRange> ToBridge (this List<Lantedor.Sdk.Media.DateTimeRange> instance)
        {
             if (instance == null)
             {
                return null;
             }
             return instance.Select(i => i.ToBridge()).ToList();
        }
        /// <summary>
        /// Follows the same pattern for playback ranges: a three-item list gives a new three-item
        /// list in the same order.
        /// </summary>
        internal static List<Lantedor.Sdk.Media.PlaybackRange> ToInternal(this List<Lantedor.Sdk.Media.Bridge.PlaybackRange> instance)
        {
             if (instance == null)
             {
                return null;
             }
             return instance.Select(i => i.ToInternal()).ToList();
        }
        internal static List<Lantedor.Sdk.Media.Bridge.PlaybackRange> ToBridge (this List<Lantedor.Sdk.Media.PlaybackRange> instance)
        {
             if (instance == null)
             {
                return null;
             }
             return instance.Select(i => i.ToBridge()).ToList();
        }
     }
}
