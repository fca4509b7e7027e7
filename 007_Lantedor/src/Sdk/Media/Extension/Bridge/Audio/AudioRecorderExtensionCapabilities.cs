/*
 * Flags for audio recorder extension capabilities; only None and All exist.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Audio
{
	using System;

    [Flags]
	public enum AudioRecorderExtensionCapabilities
	{
		None = 0,
		All = 16777215
	}
}
