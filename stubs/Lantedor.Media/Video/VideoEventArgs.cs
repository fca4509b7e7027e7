// Stub (maker's library): the events a video player engine raises to the media host, each carrying its value.
using System;
using System.Collections;
using System.Net;
using System.Windows;
using Lantedor.Codec;

namespace Lantedor.Media.Video
{
    public class FrameDecodedEventArgs : EventArgs, IDisposable
    {
        public FrameDecodedEventArgs(DateTime frameTime, DecodedFrameFormat format, bool isKeyFrame, object frame, object frameContext)
        {
            FrameTime = frameTime;
            Format = format;
            IsKeyFrame = isKeyFrame;
            Frame = frame;
            FrameContext = frameContext;
        }

        public DateTime FrameTime { get; private set; }

        public DecodedFrameFormat Format { get; private set; }

        public bool IsKeyFrame { get; private set; }

        public object Frame { get; private set; }

        public object FrameContext { get; private set; }

        /// <summary>Lets the decoded frame go (the one who takes the event owns the frame).</summary>
        public void Dispose()
        {
            (Frame as IDisposable)?.Dispose();
        }
    }

    public class FrameReceivedEventArgs : EventArgs
    {
        public FrameReceivedEventArgs(DateTime frameTime, bool isKeyFrame)
        {
            FrameTime = frameTime;
            IsKeyFrame = isKeyFrame;
        }

        public DateTime FrameTime { get; private set; }

        public bool IsKeyFrame { get; private set; }
    }

    public class VideoDimensionRefreshedEventArgs : EventArgs
    {
        public VideoDimensionRefreshedEventArgs(Size dimension, Size renderingDimension)
        {
            Dimension = dimension;
            RenderingDimension = renderingDimension;
        }

        public Size Dimension { get; private set; }

        public Size RenderingDimension { get; private set; }
    }

    public class AverageKeyFramesIntervalRefreshedEventArgs : EventArgs
    {
        public AverageKeyFramesIntervalRefreshedEventArgs(TimeSpan averageKeyFramesInterval)
        {
            AverageKeyFramesInterval = averageKeyFramesInterval;
        }

        public TimeSpan AverageKeyFramesInterval { get; private set; }
    }

    public class BitRateRefreshedEventArgs : EventArgs
    {
        public BitRateRefreshedEventArgs(double bitRate)
        {
            BitRate = bitRate;
        }

        public double BitRate { get; private set; }
    }

    public class EncodingTypeChangedEventArgs : EventArgs
    {
        public EncodingTypeChangedEventArgs(EncodingType encodingType)
        {
            EncodingType = encodingType;
        }

        public EncodingType EncodingType { get; private set; }
    }

    public class FrameRateRefreshedEventArgs : EventArgs
    {
        public FrameRateRefreshedEventArgs(double frameRate)
        {
            FrameRate = frameRate;
        }

        public double FrameRate { get; private set; }
    }

    public class IpSourceRefreshedEventArgs : EventArgs
    {
        public IpSourceRefreshedEventArgs(IPEndPoint ipSource)
        {
            IpSource = ipSource;
        }

        public IPEndPoint IpSource { get; private set; }
    }

    public class RtpPacketsLostRefreshedEventArgs : EventArgs
    {
        public RtpPacketsLostRefreshedEventArgs(uint rtpPacketsLost)
        {
            RtpPacketsLost = rtpPacketsLost;
        }

        public uint RtpPacketsLost { get; private set; }
    }

    public class StartedSinceRefreshedEventArgs : EventArgs
    {
        public StartedSinceRefreshedEventArgs(DateTime startedSince)
        {
            StartedSince = startedSince;
        }

        public DateTime StartedSince { get; private set; }
    }

    public class MotionMapEventArgs : EventArgs
    {
        public MotionMapEventArgs(DateTime motionTime, int width, int height, BitArray motionMap)
        {
            MotionTime = motionTime;
            Width = width;
            Height = height;
            MotionMap = motionMap;
        }

        public DateTime MotionTime { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>One bit a block, row by row.</summary>
        public BitArray MotionMap { get; private set; }
    }
}
