/*
 * Translates block-camera-updated event arguments between the bridge wrapper and the internal
 * type, so either side of the bridge can be handed the other's events. Both directions return null
 * for null input.
 */
using Lantedor.Sdk.Media.Bridge;
using BlockCameraUpdatedEventArgsInternal = Lantedor.Sdk.Media.BlockCameraUpdatedEventArgs;

namespace Lantedor
{
    internal static class BlockCameraUpdatedEventArgsExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(BlockCameraUpdatedEventArgs), typeof(BlockCameraUpdatedEventArgsInternal), false)]
        internal static BlockCameraUpdatedEventArgsInternal ToInternal(this BlockCameraUpdatedEventArgs instance)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.BlockCameraUpdatedEventArgsInstance;
        }

        [BridgeConversion(typeof(BlockCameraUpdatedEventArgsInternal), typeof(BlockCameraUpdatedEventArgs), true)]
        internal static BlockCameraUpdatedEventArgs ToBridge(this BlockCameraUpdatedEventArgsInternal instance)
        {
            if (instance == null)
            {
                return null;
            }
            // Wraps the internal arguments in a newly constructed bridge object. Nothing is
            // cached, so each call allocates.
            return new BlockCameraUpdatedEventArgs(instance);
        }

        #endregion
    }
}
