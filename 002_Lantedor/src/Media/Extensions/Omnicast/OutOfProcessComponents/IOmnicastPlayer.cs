using System;
using System.Collections.Generic;
using Lantedor.Codec;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Enums;
using Lantedor.Media.Video;
using Lantedor.Omnicast.Sdk;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
	#region Yuv/Rgb delegates

	/// <summary>
	/// The pointers are valid only during the call; handlers must copy the plane data before
	/// returning. Chroma shares one stride for both planes.
	/// </summary>
	public unsafe delegate void YuvFrameReceivedDelegate(object sender, DateTime frameTime,
		byte* py, Int32 stridey, byte* pu, byte* pv, Int32 strideuv, Int32 width, Int32 height, bool isyuv422);

	/// <summary>
	/// The raw size can exceed the viewable size; only the viewable width and height part of the
	/// frame holds picture data.
	/// </summary>
	public unsafe delegate void RgbFrameReceivedDelegate(object sender, DateTime frameTime,
		byte* framedata, Int32 framesize, Int32 rawwidth, Int32 rawheight, Int32 viewablewidth, Int32 viewableheight);

	#endregion Yuv/Rgb delegates

	/// <summary>
	/// Omnicast player
	/// </summary>
	public interface IOmnicastPlayer
	{
		#region Methods

		/// <summary>
		/// The flags choose between the RGB renderer and renderless output; the result tells
		/// whether initialization succeeded.
		/// </summary>
		bool Initialize(string liveVideoUrl, bool reinitWithRgbRenderer, bool isRenderlessOutput, string networkAdapterBinding);
		/// <summary>
		/// The frame size sets how large the shared-memory buffer for rendered frames is.
		/// </summary>
		bool InitializeRenderingMemory(string sharedMemoryName, int frameSizeInBytes);

		#endregion Methods

		#region Events

		/// <summary>
		/// Raised when the video dimensions have changed.
		/// </summary>
		event EventHandler<VideoDimensionEventArgs> VideoDimensionsChanged;

		/// <summary>
		/// Raised when the proxy has been logged on.
		/// </summary>
		event EventHandler ProxyLoggedOn;

		/// <summary>
		/// Raised when the proxy has been logged off.
		/// </summary>
		event EventHandler ProxyLoggedOff;

		/// <summary>
		/// Raised when the proxy logon has failed.
		/// </summary>
		event EventHandler ProxyLogonFailed;

		#endregion Events

		#region Properties

		ErrorDetails ErrorDetails { get; }

		#endregion Properties

		#region Live

		/// <summary>
		/// Starts playback / recording from a network channel interface.
		/// This method takes advantage of the "channel by camera" facility that lets
		/// you choose which network channel you want to use, if you want to start from
		/// a network interface explicitly. If you ignore the network channel, then
		/// the system will automatically choose a suitable network channel.
		/// </summary>
		/// <param name="cameraGuid">GUID for the camera channel</param>
		void StartLiveVideo(Guid cameraGuid);

		/// <summary>
		/// Stops playback / recording from a network channel interface,
		/// and releases all appropriate resources.
		/// </summary>
		void StopLiveVideo();

		/// <summary>
		/// Starts the retrieval of a network channel live audio stream.
		/// This method takes advantage of the "channel by camera" facility that lets
		/// you choose which network channel you want to use, if you want to start from
		/// a network interface explicitly. If you ignore the network channel, then
		/// the system will automatically choose a suitable network channel.
		/// </summary>
		/// <param name="audioEncoderGuid">GUID for the audio encoder channel</param>
		void StartListeningLiveAudio(Guid audioEncoderGuid);

		/// <summary>
		/// Stops the retrieval of a network channel audio stream,
		/// and releases all appropriate resources.
		/// </summary>
		void StopListeningLiveAudio();

		/// <summary>
		/// Object used to set the video usage of a GxUIProxy object.
		/// </summary>
		GxVideoUsage VideoUsage { set; }

		event EventHandler LiveVideoStarted;
		event EventHandler LiveVideoStopped;

		event EventHandler<BitRateReceivedEventArgs> BitRateReceived;
		event EventHandler<FrameRateReceivedEventArgs> FrameRateReceived;
		event EventHandler<VirtualCameraNoOutputReceivedEventArgs> VirtualCameraNoOutputReceived;

		event YuvFrameReceivedDelegate YuvVideoFrameReceived;
		/// <summary>
		/// Raised when the player must be initialized again with the RGB renderer, through
		/// Initialize with the matching flags.
		/// </summary>
		event EventHandler ReinitWithRgbRenderlessOutputNeeded;
		event RgbFrameReceivedDelegate RgbVideoFrameReceived;

		#endregion Live

		#region Playback

		/// <summary>
		/// Enables or disables the looping feature.
		/// </summary>
		bool LoopingEnabled { get; set; }

		/// <summary>
		/// Gets the current state of the playback.
		/// </summary>
		PlaybackState State { get; }

		event EventHandler PlaybackStarted;

		void Pause();

		void SetLoopRange(DateTime startTime, DateTime endTime);

		void Play();

		void CloseSequence();

		void StopPlayback();

		void SeekNextFrame();

		/// <summary>
		/// The meaning of both arguments depends on the command type.
		/// </summary>
		void ControlPtz(PtzCommandType commandType, int arg1, int arg2);

		void SeekPreviousKeyFrame();

		/// <summary>
		/// The speed is passed through as given, with no unit or range defined by this contract.
		/// </summary>
		void FastReverseKeyFrame(int speed);

		void FastForwardKeyFrame(int speed);

		/// <summary>
		/// <para>
		/// Opens a sequence of a specific camera from a specific archiver.
		/// </para>
		/// <para>
		/// <paramref name="cameraGuid"/> is optional.
		/// If the network channel is <see cref="Guid.Empty"/>, the system will automatically pick a valid one using the current
		/// network channel selection profile.
		/// </para>
		/// <para>
		/// <paramref name="archiverGuid"/> is optional.
		/// If not provided, the proxy will use the prefered archiver, which has to be logged on with
		/// <paramref name="startTime"/>/<paramref name="endTime"/> being a time range inclusively containing the provided point in time.
		/// </para>
		/// </summary>
		/// <param name="cameraGuid">The <see cref="Guid"/> of the camera, can be <see cref="Guid.Empty"/>.</param>
		/// <param name="archiverGuid">The <see cref="Guid"/> of the archiver, can be <see cref="Guid.Empty"/>.</param>
		/// <param name="startTime">The <see cref="DateTime"/> of the beginning of the sequence to be opened.</param>
		/// <param name="endTime">The <see cref="DateTime"/> of the end of the sequence to be opened.</param>
		/// <param name="async">If true, the sequence opening operation is performed asynchronously; otherwise, the underlying control waits until the archiver replies before returning.</param>
		void OpenSequenceArchiver(Guid cameraGuid, Guid archiverGuid, DateTime startTime, DateTime endTime, bool async);

		/// <summary>
		/// Sets the range of the timeline.
		/// </summary>
		/// <param name="startTime">The starting DateTime of the timeline.x</param>
		/// <param name="endTime">The ending DateTime of the timeline.</param>
		void SetTimeLineRange(DateTime startTime, DateTime endTime);

		/// <summary>
		/// Sets how fast the playback is to proceed, in relative terms.
		/// </summary>
		/// <param name="speed">The relative speed at which the playback is to play.</param>
		void SetPlaySpeed(PlaybackSpeed speed);

		/// <summary>
		/// Sets the reference point for playback.
		/// </summary>
		/// <param name="seekTime">The reference point for playback.</param>
		void Seek(DateTime seekTime);

		/// <summary>
		/// Gets the Start of the LoopRange
		/// </summary>
		DateTime LoopRangeStartTime { get; }

		/// <summary>
		/// Gets the End of the LoopRange
		/// </summary>
		DateTime LoopRangeEndTime { get; }

		/// <summary>
		/// Enables or disables the playback of audio during playback.
		/// </summary>
		bool AudioEnabled { get; set; }

		bool IsLoggedOn { get; }

		/// <summary>
		/// <para>Can be used to get the List of archivers in the current playback proxy.</para>
		/// </summary>
		List<Guid> ArchiversList { get; }

		/// <summary>
		/// The outcome is reported through ProxyLoggedOn or ProxyLogonFailed, not through a return
		/// value.
		/// </summary>
		void LogOnAsync();

		/// <summary>
		/// Raised when OpenSequenceArchiver was called with async set to true.
		/// </summary>
		event EventHandler<AsyncSequenceOpenedEventArgs> AsyncSequenceOpened;
		event EventHandler<VideoPlaybackStateChangedEventArgs> VideoPlaybackStateChanged;
		event EventHandler NetworkChannelClosed;
		/// <summary>
		/// Results can arrive in several batches; Completed marks the last one.
		/// </summary>
		event EventHandler<SequenceResultsEventArgs> SequenceQueryResultReceived;
		event EventHandler CameraBlocked;
		event EventHandler CameraUnblocked;
		event EventHandler<UnitPlaybackUnavailableEventArgs> UnitPlaybackUnavailable;

		#endregion Playback
	}
}
