/*
 * Flags for where an extension may be hosted; All sets 12 bits.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Common
{
	using System;

    [Flags]
	public enum HostingCapabilities
	{
		Locally = 1,
		Remotely = 2,
		All = 4095
	}
}
