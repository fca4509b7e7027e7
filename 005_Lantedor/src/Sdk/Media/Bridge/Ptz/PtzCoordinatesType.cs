namespace Lantedor.Sdk.Media.Bridge.Ptz
{
    /// <summary>
    ///     PtzCoordinatesType is used to determine how to interpret the coordinates of a MoveRequest.
    /// </summary>
    public enum PtzCoordinatesType
    {
        /// <summary>
        ///     The coordinates are in absolute position
        /// </summary>
        Absolute,
    
        /// <summary>
        ///     The coordinates are a relative position from the current position
        /// </summary>
        Relative
    }
}
