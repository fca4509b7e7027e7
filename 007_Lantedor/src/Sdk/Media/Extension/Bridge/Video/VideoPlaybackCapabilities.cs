/*
 * Playback capability flags, one bit per feature from 1 up to 131072, which leaves the higher bits
 * unnamed.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using System;

    [Flags]
	public enum VideoPlaybackCapabilities
	{
		None = 0,
		ShowNextFrame = 1,
		ShowPreviousFrame = 2,
		LoopPlayback = 4,
		PlaySpeed = 8,
		KeyFrameOnly = 16,
		Pause = 32,
		RewindFromCurrentPosition = 64,
		RewindFromGivenPosition = 128,
		Synchronization = 256,
		Seek = 512,
		SwitchToLive = 1024,
		Stop = 2048,
		Play = 4096,
		Timeline = 8192,
		Buffering = 16384,
		SkipHoles = 32768,
		MediaAvailable = 65536,
		SmoothReversePlayback = 131072,
		/// <summary>
		/// Equals Int32.MaxValue, setting every non-sign bit.
		/// </summary>
		All = 2147483647
	}
}
