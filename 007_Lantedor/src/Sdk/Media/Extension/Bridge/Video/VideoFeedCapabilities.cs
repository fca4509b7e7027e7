/*
 * Live feed capability flags, one bit each; no member uses value 8.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using System;

    [Flags]
	public enum VideoFeedCapabilities
	{
		None = 0,
		FrameRender = 1,
		VideoStart = 2,
		VideoStop = 4,
		FrameDecode = 16,
		ViewSize = 32,
		Snapshot = 64,
		DigitalZoom = 128,
		VideoDimensions = 256,
		All = 268435455
	}
}
