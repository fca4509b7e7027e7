/*
 * Draws text onto snapshot images: WriteDataOver optionally stamps the last rendered frame's time
 * at the top-left, converted from UTC to a time zone taken from AdditionalParameters, then writes
 * any caption near the bottom-left.
 */
using System;
using System.Collections.Generic;
using Lantedor.Drawing;
using Lantedor.Media.Diagnostics;
using Lantedor.Media.Engines.Player;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    internal partial class OmnicastVideoPlayerEngine : IVideoPlayerEngine, IStreamingConnectionStatusNotifier
    {
        #region Implementation

        private void WriteDataOver(System.Drawing.Image bmp, bool writeDateTime, string additionnalDataOnSnapShot )
        {
            if (writeDateTime)
            {
                DateTime timeToWrite = LastRenderedFrameTime;

                TimeZoneInfo tzInfo;
                object tzObject;
                // Conversion happens only when the "TimeZoneInformation" entry exists and holds a
                // TimeZoneInfo; otherwise the frame time is written unchanged.
                if (AdditionalParameters.TryGetValue("TimeZoneInformation", out tzObject) && tzObject is TimeZoneInfo)
                {
                    tzInfo = (TimeZoneInfo)tzObject;
                    // The frame time is marked as UTC first, so ConvertTime treats it as UTC
                    // whatever Kind it carried.
                    timeToWrite = TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(LastRenderedFrameTime, DateTimeKind.Utc), tzInfo);
                }
                    bmp.WriteDateTime(5, 5, timeToWrite);
                
                
            }
            if(!string.IsNullOrEmpty(additionnalDataOnSnapShot))
            {
                // The caption goes at the left, 20 pixels above the bottom of the snapshot,
                // which may have been resized away from the stream's dimensions.
                bmp.WriteCustomText(5, bmp.Height - 20, additionnalDataOnSnapShot, false);
            }
        }

        /// <summary>
        /// Being static, this one list is shared by every engine instance.
        /// </summary>
        static readonly List<IDateTimeRange> s_bufferBoundaries = new List<IDateTimeRange>();

        private enum InternalState
        {
            PlayForward,
            PlayBackward,
            Paused
        }
        #endregion
    }
}
