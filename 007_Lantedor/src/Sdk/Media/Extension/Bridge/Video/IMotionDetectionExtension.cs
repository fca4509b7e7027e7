/*
 * Bridge contract for motion detection: on/off switching, a readable enabled state, configuration
 * and a MotionDetected event.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
	using Lantedor.Sdk.Media.Bridge.Video;
	using System;

    public interface IMotionDetectionExtension : IMediaExtension, IDisposable
	{
		event EventHandler<MotionMapEventArgs> MotionDetected;
		bool IsMotionDetectionEnabled {get;}
		MotionDetectionConfiguration Configuration {get; set;}
		void TurnOn();
		void TurnOff();
	}
}
