/*
 * Flags for ActiveX control features such as overlay support and title bar needs.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using System;

    [Flags]
	public enum ActiveXCapabilities
	{
		None = 0,
		SupportsOverlays = 1,
		RequiresTitleBar = 2,
		RequiresNonOverlayTimeline = 4,
		All = 268435455
	}
}
