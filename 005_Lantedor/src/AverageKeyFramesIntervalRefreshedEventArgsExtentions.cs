/*
 * Converts average key-frame interval event arguments between the bridge wrapper and the internal
 * media type in both directions, mapping null to null each way. The BridgeConversion attributes
 * tag each method with its input type, output type and direction.
 */
using Lantedor.Sdk.Media.Bridge.Video;
using AverageKeyFramesIntervalRefreshedEventArgsInternal = Lantedor.Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs;

namespace Lantedor
{
    internal static class AverageKeyFramesIntervalRefreshedEventArgsExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(AverageKeyFramesIntervalRefreshedEventArgs), typeof(AverageKeyFramesIntervalRefreshedEventArgsInternal), false)]
        internal static AverageKeyFramesIntervalRefreshedEventArgsInternal ToInternal(this AverageKeyFramesIntervalRefreshedEventArgs instance)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.AverageKeyFramesIntervalRefreshedEventArgsInstance;
        }

        [BridgeConversion(typeof(AverageKeyFramesIntervalRefreshedEventArgsInternal), typeof(AverageKeyFramesIntervalRefreshedEventArgs), true)]
        internal static AverageKeyFramesIntervalRefreshedEventArgs ToBridge(this AverageKeyFramesIntervalRefreshedEventArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            return new AverageKeyFramesIntervalRefreshedEventArgs(instance);
        }

        #endregion
    }
}
