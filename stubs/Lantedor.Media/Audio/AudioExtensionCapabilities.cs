// Stub (maker's library): the capabilities of audio player and recorder extensions, as the media host knows them.
using System;

namespace Lantedor.Media.Audio
{
    [Flags]
    public enum AudioPlayerExtensionCapabilities
    {
        None = 0,
        All = 0x00FFFFFF,
    }

    [Flags]
    public enum AudioRecorderExtensionCapabilities
    {
        None = 0,
        All = 0x00FFFFFF,
    }
}
