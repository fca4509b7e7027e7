/*
 * Converts date-time ranges between the bridge wrapper and the internal media type. ToInternal
 * exposes the held internal range, and ToBridge wraps an internal range in a new bridge object.
 */
using DateTimeRangeInternal = Lantedor.Sdk.Media.DateTimeRange;
using Lantedor.Sdk.Media.Bridge;

namespace Lantedor
{
    internal static class DateTimeRangeExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(DateTimeRange), typeof(DateTimeRangeInternal), false)]
        internal static DateTimeRangeInternal ToInternal(this DateTimeRange instance)
        {
            // A null range stays null rather than throwing on property access.
            if (instance == null)
            {
                return null;
            }
            return instance.DateTimeRangeInstance;
        }

        [BridgeConversion(typeof(DateTimeRangeInternal), typeof(DateTimeRange), true)]
        internal static DateTimeRange ToBridge(this DateTimeRangeInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            return new DateTimeRange(instance);
        }

        #endregion
    }
}
