// Stub (maker's library): internal media SDK type, a PTZ position.
using System;

namespace Lantedor.Sdk.Media.Ptz
{
    /// <summary>
    /// Holds a PTZ position that is set once, in the constructor.
    /// </summary>
    public class PtzCoordinates
    {
        public PtzCoordinates(PtzCoordinatesType coordinatesType, double pan, double tilt, double zoom)
        {
            CoordinatesType = coordinatesType;
            Pan = pan;
            Tilt = tilt;
            Zoom = zoom;
        }

        public PtzCoordinatesType CoordinatesType { get; private set; }
        public double Pan { get; private set; }
        public double Tilt { get; private set; }
        public double Zoom { get; private set; }
    }
}
