/*
 * Metadata capability flags, one bit per reported item, values 1 to 64.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using System;

    [Flags]
	public enum VideoMetadataCapabilities
	{
		None = 0,
		CurrentIpSource = 1,
		StartTime = 2,
		PacketLost = 4,
		EncodingType = 8,
		FrameRate = 16,
		KeyFrameInterval = 32,
		BitRate = 64,
		All = 268435455
	}
}
