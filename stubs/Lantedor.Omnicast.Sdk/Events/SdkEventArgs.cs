// Stand-in (device): the event arguments the vendor SDK's Gx controls raise.
using System;
using Lantedor.Omnicast.Sdk.Data;
using Lantedor.Omnicast.Sdk.Types;

namespace Lantedor.Omnicast.Sdk.Events
{
    [Serializable]
    public class AsyncSequenceOpenedEventArgs : EventArgs
    {
        public AsyncSequenceOpenedEventArgs(bool containsVideo) { ContainsVideo = containsVideo; }
        public bool ContainsVideo { get; private set; }
    }

    [Serializable]
    public class BitRateReceivedEventArgs : EventArgs
    {
        public BitRateReceivedEventArgs(double bitRate) { BitRate = bitRate; }
        public double BitRate { get; private set; }
    }

    [Serializable]
    public class FrameRateReceivedEventArgs : EventArgs
    {
        public FrameRateReceivedEventArgs(double frameRate) { FrameRate = frameRate; }
        public double FrameRate { get; private set; }
    }

    [Serializable]
    public class FrameDecodedEventArgs : EventArgs
    {
        public FrameDecodedEventArgs(DateTime frameTime, bool isKeyFrame) { FrameTime = frameTime; IsKeyFrame = isKeyFrame; }
        public DateTime FrameTime { get; private set; }
        public bool IsKeyFrame { get; private set; }
    }

    [Serializable]
    public class FrameReceivedEventArgs : EventArgs
    {
        public FrameReceivedEventArgs(DateTime frameTime, int buffering, int frameSize) { FrameTime = frameTime; Buffering = buffering; FrameSize = frameSize; }
        public int FrameSize { get; private set; }
        /// <summary>Buffering percentage; -1 when the frame does not come from a buffer.</summary>
        public int Buffering { get; private set; }
        public DateTime FrameTime { get; private set; }
    }

    [Serializable]
    public class VirtualCameraNoOutputReceivedEventArgs : EventArgs
    {
        public VirtualCameraNoOutputReceivedEventArgs(Guid cameraGuid) { CameraGuid = cameraGuid; }
        public Guid CameraGuid { get; private set; }
    }

    [Serializable]
    public class VideoPlaybackStateChangedEventArgs : EventArgs
    {
        public VideoPlaybackStateChangedEventArgs(PlaybackState state) { State = state; }
        public PlaybackState State { get; private set; }
    }

    public class SequenceQueryResultEventArgs : EventArgs
    {
        public SequenceQueryResultEventArgs(SequenceDataSet results, bool completed) { Results = results; Completed = completed; }
        public bool Completed { get; private set; }
        public SequenceDataSet Results { get; private set; }
    }

    public class ConversionStatisticsReceivedEventArgs : EventArgs
    {
        public ConversionStatisticsReceivedEventArgs(int completionPercentage) { CompletionPercentage = completionPercentage; }
        public int CompletionPercentage { get; private set; }
    }

    public class ExportCompletedEventArgs : EventArgs
    {
        public ExportCompletedEventArgs(ExportSessionTaskStatus statusCode, int errorCode) { StatusCode = statusCode; ErrorCode = errorCode; }
        public int ErrorCode { get; private set; }
        public ExportSessionTaskStatus StatusCode { get; private set; }
    }

    public class GetPtzPositionReceivedEventArgs : EventArgs
    {
        public GetPtzPositionReceivedEventArgs(float pan, float tilt, float zoom) { PanPosition = pan; TiltPosition = tilt; ZoomPosition = zoom; }
        public float PanPosition { get; private set; }
        public float TiltPosition { get; private set; }
        public float ZoomPosition { get; private set; }
    }
}
