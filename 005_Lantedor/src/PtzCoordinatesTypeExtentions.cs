namespace Lantedor
{
    using Lantedor.Sdk.Media.Bridge.Ptz;
    using Lantedor.Sdk.Media.Ptz;
    using Lantedor.Sdk;

    /// <summary>
    /// Bridge extentions for class <see cref="Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesType"/>
    /// </summary>
    internal static class PtzCoordinatesTypeExtentions
    {
        /// <summary>
        /// No field mapping is done here. The value is cast by its number, so both enumerations
        /// must keep the same numbers.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesType), typeof(Lantedor.Sdk.Media.Ptz.PtzCoordinatesType), false)]
        internal static Lantedor.Sdk.Media.Ptz.PtzCoordinatesType ToInternal(this Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesType instance)
        {
            return (Lantedor.Sdk.Media.Ptz.PtzCoordinatesType)instance;
        }

        /// <summary>
        /// Same pass-through in the other direction, mirroring ToInternal so a round trip keeps the
        /// value.
        /// </summary>
        [BridgeConversion(typeof(Lantedor.Sdk.Media.Ptz.PtzCoordinatesType), typeof(Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesType), true)]
        internal static Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesType ToBridge(this Lantedor.Sdk.Media.Ptz.PtzCoordinatesType instance)
        {
            return (Lantedor.Sdk.Media.Bridge.Ptz.PtzCoordinatesType)instance;
        }
    }
}
