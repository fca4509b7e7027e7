// Stub (maker's library): converts the internal media SDK's event args and settings to the media host's.
using System.Collections;
using Lantedor.Sdk.Media.Video;

namespace Lantedor.Sdk.Media
{
    public static class MediaHostConversions
    {
        public static Lantedor.Media.Video.FrameReceivedEventArgs ToInternal(this FrameReceivedEventArgs e)
        {
            return new Lantedor.Media.Video.FrameReceivedEventArgs(e.FrameTime, e.IsKeyFrame);
        }

        public static Lantedor.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs ToInternal(this AverageKeyFramesIntervalRefreshedEventArgs e)
        {
            return new Lantedor.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs(e.AverageKeyFramesInterval);
        }

        public static Lantedor.Media.Video.EncodingTypeChangedEventArgs ToInternal(this EncodingTypeChangedEventArgs e)
        {
            return new Lantedor.Media.Video.EncodingTypeChangedEventArgs(EnumerationConverter<Lantedor.Codec.EncodingType>.ConvertToInternal(e.EncodingType));
        }

        public static Lantedor.Media.Video.MotionMapEventArgs ToInternal(this MotionMapEventArgs e)
        {
            MotionMap map = e.MotionMap ?? new MotionMap();
            return new Lantedor.Media.Video.MotionMapEventArgs(e.MotionTime, map.Width, map.Height, new BitArray(map.Values));
        }

        public static Lantedor.Codec.MotionDetectionConfiguration ToInternal(this MotionDetectionConfiguration configuration)
        {
            if (configuration == null)
            {
                return null;
            }

            return new Lantedor.Codec.MotionDetectionConfiguration
            {
                H264ChromaWeight = configuration.H264ChromaWeight,
                H264IntraWeight = configuration.H264IntraWeight,
                H264LumaWeight = configuration.H264LumaWeight,
                H264VectorWeight = configuration.H264VectorWeight,
                Sensitivity = configuration.Sensitivity,
            };
        }

        public static Lantedor.Media.Export.ExportStatisticsEventArgs ToInternal(this Export.ExportStatisticsEventArgs e)
        {
            return new Lantedor.Media.Export.ExportStatisticsEventArgs
            {
                BitRate = e.BitRate,
                ExportPercentComplete = e.ExportPercentComplete,
                FrameRate = e.FrameRate,
                TotalBytesTransfered = e.TotalBytesTransfered,
            };
        }
    }
}
