// Stand-in (device): the internal media SDK's PTZ manager. No camera moves here: it keeps the position of the camera
// it was initialized with (pan -180..180 and tilt -90..90 degrees, zoom factor 1 or more; normalized: radians), moves it
// by the commands and coordinates given, and raises PtzStarted, CoordinatesReceived and PtzStopped (and their
// normalized twins) for each move. A value out of range is refused with ErrorDetails set.
using System;

namespace Lantedor.Sdk.Media.Ptz
{
    public class PtzCoordinatesManager : IDisposable
    {
        Guid m_camera;
        double m_pan, m_tilt, m_zoom = 1;

        public event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceived;
        public event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedCoordinatesReceived;
        public event EventHandler<PtzCoordinatesEventArgs> PtzStarted;
        public event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedPtzStarted;
        public event EventHandler<PtzCoordinatesEventArgs> PtzStopped;
        public event EventHandler<PtzNormalizedCoordinatesEventArgs> NormalizedPtzStopped;
        public event UnhandledExceptionEventHandler UnhandledException;

        public ErrorDetails ErrorDetails { get; private set; }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid)
        {
            if (sdkEngine == null) throw new SdkException("No engine to initialize the PTZ manager with.");
            m_camera = sdkEngine.GetCamera(cameraGuid).Id;
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet)
        {
            Initialize(sdkEngine, cameraGuid);
        }

        /// <summary>PanTilt moves by (arg1, arg2) degrees, Zoom multiplies the zoom by arg1 (or divides by -arg1), Home goes to 0, 0, 1, Stop reports the position.</summary>
        public void ControlPtz(PtzCommandType commandType, int arg1, int arg2)
        {
            switch (commandType)
            {
                case PtzCommandType.PanTilt: Move(m_pan + arg1, m_tilt + arg2, m_zoom); break;
                case PtzCommandType.Zoom: Move(m_pan, m_tilt, arg1 >= 0 ? m_zoom * Math.Max(1, arg1) : m_zoom / -arg1); break;
                case PtzCommandType.Home: Move(0, 0, 1); break;
                case PtzCommandType.Stop: Raise(PtzStopped, NormalizedPtzStopped); break;
                default: throw new SdkException("Unknown PTZ command " + commandType + ".");
            }
        }

        public void SetCoordinates(PtzCoordinatesType positionType, double pan, double tilt, double zoom)
        {
            if (positionType == PtzCoordinatesType.Relative) Move(m_pan + pan, m_tilt + tilt, m_zoom * zoom);
            else Move(pan, tilt, zoom);
        }

        /// <summary>Moves to the spherical ordinates given (radians); those missing keep their value.</summary>
        public void SetNormalizedCoordinates(PtzNormalizedCoordinates normalizedCoordinates)
        {
            if (normalizedCoordinates == null) throw new SdkException("No coordinates.");
            Move(normalizedCoordinates.ContainsSphericalSpacePanValue ? normalizedCoordinates.SphericalSpacePanValue * 180 / Math.PI : m_pan,
                normalizedCoordinates.ContainsSphericalSpaceTiltValue ? normalizedCoordinates.SphericalSpaceTiltValue * 180 / Math.PI : m_tilt,
                normalizedCoordinates.ContainsZoomFactorValue ? normalizedCoordinates.ZoomFactorValue : m_zoom);
        }

        public void Dispose()
        {
            m_camera = Guid.Empty;
        }

        void Move(double pan, double tilt, double zoom)
        {
            if (m_camera == Guid.Empty) throw new SdkException("The PTZ manager is not initialized.");
            var error = pan < -180 || pan > 180 ? ErrorCode.InvalidPanValue : tilt < -90 || tilt > 90 ? ErrorCode.InvalidTiltValue : zoom < 1 ? ErrorCode.InvalidZoomValue : (ErrorCode?)null;
            if (error.HasValue)
            {
                ErrorDetails = new ErrorDetails(error.Value, string.Format("Position {0}, {1}, {2} is out of range.", pan, tilt, zoom));
                throw new SdkException(ErrorDetails.Details);
            }
            ErrorDetails = null;
            Raise(PtzStarted, NormalizedPtzStarted);
            m_pan = pan;
            m_tilt = tilt;
            m_zoom = zoom;
            Raise(CoordinatesReceived, NormalizedCoordinatesReceived);
            Raise(PtzStopped, NormalizedPtzStopped);
        }

        void Raise(EventHandler<PtzCoordinatesEventArgs> handler, EventHandler<PtzNormalizedCoordinatesEventArgs> normalizedHandler)
        {
            if (handler != null) handler(this, new PtzCoordinatesEventArgs(new PtzCoordinates(PtzCoordinatesType.Absolute, m_pan, m_tilt, m_zoom)));
            if (normalizedHandler != null)
            {
                var normalized = new PtzNormalizedCoordinates { SphericalSpacePanValue = m_pan * Math.PI / 180, SphericalSpaceTiltValue = m_tilt * Math.PI / 180, ZoomFactorValue = m_zoom };
                normalizedHandler(this, new PtzNormalizedCoordinatesEventArgs(normalized));
            }
        }
    }
}
