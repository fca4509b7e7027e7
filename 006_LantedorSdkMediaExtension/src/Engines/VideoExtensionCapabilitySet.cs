/*
 * Collects the capabilities a video extension declares. It keeps the raw extension flag sets for
 * feed, playback and metadata, plus feature, statistics, event and playback flags derived from
 * each declared value. Each typed FillInExtensionCapabilities overload ORs its value into the
 * matching raw set, then passes it to the Enum overload, so the derived sets grow with the raw
 * ones. Can queries only the raw sets. The fill methods only add bits and never clear them.
 */
using System;
using Lantedor.Media.Enums;
using Lantedor.Media.MediaExtensions;
using Lantedor.Media.Video;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    using EventCapabilities = Lantedor.Media.Enums.EventCapabilities;
    using FeatureCapabilities = Lantedor.Media.Enums.FeatureCapabilities;
    using StatisticsCapabilities = Lantedor.Media.Enums.StatisticsCapabilities;

    internal sealed class VideoExtensionCapabilitySet
    {
        #region Properties

        internal EventCapabilities EventCapabilities { get; set; }

        internal VideoFeedCapabilities ExtensionVideoFeedCapabilities { get; set; }

        internal VideoPlaybackCapabilities ExtensionVideoPlaybackCapabilities { get; set; }

        internal VideoMetadataCapabilities ExtensionVideoMetadataCapabilities { get; set; }

        internal FeatureCapabilities FeatureCapabilities { get; set; }

        internal PlaybackCapabilities PlaybackCapabilities { get; set; }

        internal StatisticsCapabilities StatisticsCapabilities { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// True only when every bit of capability is present. With a raw set of 0b0110, asking for
        /// 0b0010 gives 0b0010 == 0b0010, which is true, while asking for 0b0011 gives 0b0010,
        /// which is false. Asking for zero is always true.
        /// </summary>
        internal bool Can(VideoPlaybackCapabilities capability)
        {
            return (ExtensionVideoPlaybackCapabilities & capability) == capability;
        }

        internal bool Can(VideoMetadataCapabilities capability)
        {
            return (ExtensionVideoMetadataCapabilities & capability) == capability;
        }

        internal bool Can(VideoFeedCapabilities capability)
        {
            return (ExtensionVideoFeedCapabilities & capability) == capability;
        }

        internal void FillInExtensionCapabilities(VideoPlaybackCapabilities capability)
        {
            ExtensionVideoPlaybackCapabilities |= capability;
            // The cast to Enum selects the shared overload, so the derived sets are filled from
            // the same value just added.
            FillInExtensionCapabilities((Enum)capability);
        }

        internal void FillInExtensionCapabilities(VideoFeedCapabilities capability)
        {
            ExtensionVideoFeedCapabilities |= capability;
            FillInExtensionCapabilities((Enum)capability);
        }

        /// <summary>
        /// Converts the one declared value into each derived capability type and ORs the result in.
        /// Repeated or overlapping declarations can therefore only add bits.
        /// </summary>
        internal void FillInExtensionCapabilities(Enum extensionCapabilities)
        {
            FeatureCapabilities |= ExtensionCapabilityConverter.Convert<FeatureCapabilities>(extensionCapabilities);
            StatisticsCapabilities |= ExtensionCapabilityConverter.Convert<StatisticsCapabilities>(extensionCapabilities);
            EventCapabilities |= ExtensionCapabilityConverter.Convert<EventCapabilities>(extensionCapabilities);
            PlaybackCapabilities |= ExtensionCapabilityConverter.Convert<PlaybackCapabilities>(extensionCapabilities);
        }

        internal void FillInExtensionCapabilities(VideoMetadataCapabilities capability)
        {
            ExtensionVideoMetadataCapabilities |= capability;
            FillInExtensionCapabilities((Enum)capability);
        }

        #endregion
    }
}
