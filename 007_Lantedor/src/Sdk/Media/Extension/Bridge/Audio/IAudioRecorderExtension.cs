/*
 * Bridge contract for an audio recorder extension with start and stop calls.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Audio
{
	using System;

    public interface IAudioRecorderExtension : IMediaExtension, IDisposable
	{
		void StartRecordingAudio();
		void StopRecordingAudio();
	}
}
