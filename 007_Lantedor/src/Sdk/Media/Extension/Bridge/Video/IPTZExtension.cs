/*
 * Bridge contract for PTZ control: one command call with two integer arguments.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using Lantedor.Sdk.Bridge;
	using System;

    public interface IPtzExtension : IMediaExtension, IDisposable
	{
		void ControlPtz(PtzCommandType commandType, int arg1, int arg2);
	}
}
