// Stub (maker's library): the events a player engine raises to the media host, each carrying its value.
using System;
using System.Collections.Generic;
using System.Net;
using Lantedor.Media.BlockingCamera;
using Lantedor.Media.Enums;
using Lantedor.VideoSurveillance.StreamProvider.Ptz;

namespace Lantedor.Media.CustomEventArgs
{
    public class BlockCameraUpdatedEventArgs : EventArgs
    {
        public BlockCameraUpdatedEventArgs(MediaBlockingConfiguration configuration)
            : this(configuration, false)
        {
        }

        public BlockCameraUpdatedEventArgs(MediaBlockingConfiguration configuration, bool isInitialState)
        {
            Configuration = configuration;
            IsInitialState = isInitialState;
        }

        public MediaBlockingConfiguration Configuration { get; private set; }
        public bool IsInitialState { get; private set; }
    }

    public class BufferingProgressChangedEventArgs : EventArgs
    {
        public BufferingProgressChangedEventArgs(int progress) { Progress = progress; }
        public int Progress { get; private set; }
    }

    public class BufferingWriteCapacityChangedEventArgs : EventArgs
    {
    }

    /// <summary>An encoded frame handed to the subscriber, who owns it and disposes it.</summary>
    public class EncodedFrameReceivedEventArgs : EventArgs, IDisposable
    {
        public void Dispose() { }
    }

    public class IpSourceConflictDetectedEventArgs : EventArgs
    {
        public IpSourceConflictDetectedEventArgs(IEnumerable<IPEndPoint> addresses) { Addresses = addresses; }
        public IEnumerable<IPEndPoint> Addresses { get; private set; }
    }

    public class PlaybackSequenceListRetrievedEventArgs : EventArgs
    {
        public PlaybackSequenceListRetrievedEventArgs(List<IDateTimeRange> sequences) { Sequences = sequences; }
        public List<IDateTimeRange> Sequences { get; private set; }
    }

    public class PlayerStateChangedEventArgs : EventArgs
    {
        public PlayerStateChangedEventArgs(PlayerState state) { State = state; }
        public PlayerState State { get; private set; }
    }

    public class StreamingConnectionStatusChangeEventArgs : EventArgs
    {
        public StreamingConnectionStatusChangeEventArgs(StreamingConnectionStatus status) { Status = status; }
        public StreamingConnectionStatus Status { get; private set; }
    }

    [Serializable]
    public class UnitPlaybackUnavailableEventArgs : EventArgs
    {
    }

    public class PtzCoordinatesEventArgs : EventArgs
    {
        public PtzCoordinatesEventArgs(PtzCoordinates coordinates) { Coordinates = coordinates; }
        public PtzCoordinates Coordinates { get; private set; }
    }
}
