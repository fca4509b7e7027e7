// Stub (maker's library): internal media SDK type, the archive ranges a player played.
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Media
{
    public class PlaybackAuditReport
    {
        public PlaybackAuditReport(List<PlaybackRange> playbackRanges)
        {
            PlaybackRanges = playbackRanges;
        }

        public List<PlaybackRange> PlaybackRanges { get; private set; }
    }
}
