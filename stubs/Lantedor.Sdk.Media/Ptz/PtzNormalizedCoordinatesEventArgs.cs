// Stub (maker's library): internal media SDK type, a normalized PTZ position event.
using System;

namespace Lantedor.Sdk.Media.Ptz
{
    public class PtzNormalizedCoordinatesEventArgs : EventArgs
    {
        public PtzNormalizedCoordinatesEventArgs(PtzNormalizedCoordinates coordinates)
        {
            Coordinates = coordinates;
        }

        public PtzNormalizedCoordinates Coordinates { get; private set; }
    }
}
