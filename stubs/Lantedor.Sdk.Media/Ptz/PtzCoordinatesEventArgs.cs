// Stub (maker's library): internal media SDK type, a PTZ position event.
using System;

namespace Lantedor.Sdk.Media.Ptz
{
    public class PtzCoordinatesEventArgs : EventArgs
    {
        public PtzCoordinatesEventArgs(PtzCoordinates coordinates)
        {
            Coordinates = coordinates;
        }

        public PtzCoordinates Coordinates { get; private set; }
    }
}
