// Stub (maker's library): the ActiveX-control and PTZ capabilities of a video extension, as the media host knows them.
using System;

namespace Lantedor.Media.Video
{
    [Flags]
    public enum ActiveXCapabilities
    {
        None = 0,
        SupportsOverlays = 1,
        RequiresTitleBar = 2,
        RequiresNonOverlayTimeline = 4,
        All = 0x0FFFFFFF,
    }

    [Flags]
    public enum PtzExtensionCapabilities
    {
        None = 0,
        All = 0x00FFFFFF,
    }
}
