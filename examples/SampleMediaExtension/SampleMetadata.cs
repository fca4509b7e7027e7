/*
 * Reports fixed statistics for the sample source. It advertises start time, frame rate and bit
 * rate, and raises exactly those three events when another extension of the session propagates the
 * message live, as SamplePlayback does on SwitchingToLive. None of the other events it declares is
 * raised here.
 */
using System;
using Lantedor.Sdk.Media.Bridge;
using Lantedor.Sdk.Media.Bridge.Video;
using Lantedor.Sdk.Media.Extension.Bridge.Contract;
using Lantedor.Sdk.Media.Extension.Bridge.Video;

namespace SampleMediaExtension
{
    /// <summary>
    /// Statistics of the sample source. When the playback extension of the session tells that it went live, the
    /// source reports when it started, its frame rate and its bit rate.
    /// </summary>
    public class SampleMetadata : SampleExtension, IVideoMetadataExtension
    {
        /// <summary>
        /// These are fixed values sent as they are; nothing measures them.
        /// </summary>
        private const double FrameRate = 30;
        private const double BitRate = 2000000;

        public event EventHandler<AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed;

        public event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;

        public event EventHandler<EncodingTypeChangedEventArgs> EncodingTypeChanged;

        public event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed;

        public event EventHandler<IpSourceRefreshedEventArgs> IpSourceRefreshed;

        public event EventHandler<IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed;

        public event EventHandler<RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed;

        public event EventHandler<StartedSinceRefreshedEventArgs> StartedSinceRefreshed;

        public VideoMetadataCapabilities VideoMetadataCapabilities
        {
            get { return VideoMetadataCapabilities.StartTime | VideoMetadataCapabilities.FrameRate | VideoMetadataCapabilities.BitRate; }
        }

        /// <summary>
        /// Succeeds only when a non-empty video URI is given.
        /// </summary>
        public bool Initialize(InitializationParameters initializationParameters)
        {
            return !string.IsNullOrEmpty(initializationParameters.VideoUri);
        }

        public override void ReceiveCustomMessage(CustomMessage message)
        {
            base.ReceiveCustomMessage(message);
            // The base call prints every message first. Only content equal to the string live
            // triggers the events, so the audio player's messages are only printed. The start time
            // is the moment the message arrives.
            if ("live".Equals(message.GetContent<object>()))
            {
                StartedSinceRefreshed?.Invoke(this, new StartedSinceRefreshedEventArgs(DateTime.UtcNow));
                FrameRateRefreshed?.Invoke(this, new FrameRateRefreshedEventArgs(FrameRate));
                BitRateRefreshed?.Invoke(this, new BitRateRefreshedEventArgs(BitRate));
            }
        }
    }
}
