/*
 * Flags for PTZ extension capabilities; only None and All exist.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using System;

    [Flags]
	public enum PtzExtensionCapabilities
	{
		None = 0,
		All = 16777215
	}
}
