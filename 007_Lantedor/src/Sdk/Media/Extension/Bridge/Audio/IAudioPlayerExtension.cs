/*
 * Bridge contract for an audio player extension: play commands and matching Start and Stop events.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Audio
{
	using Lantedor.Sdk.Bridge.Contract;
	using System;

    public interface IAudioPlayerExtension : IMediaExtension, IDisposable
	{
		event EventHandler Start;
		event EventHandler Stop;
		void StartPlayingAudio();
		void StopPlayingAudio();
	}
}
