using Lantedor.Codec;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Extensions.Omnicast.ActiveX;
using Lantedor.Media.IPC;
using Lantedor.Omnicast.Sdk;
using Lantedor.Omnicast.Sdk.Controls.WPF;
using Lantedor.ServiceModel.Publishing;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Utils;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Threading;
using Lantedor.Media.Video;
using Lantedor.Omnicast.Sdk.Data;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Omnicast.Sdk.Events;
using Lantedor.Omnicast.Sdk.Interfaces;
using Lantedor.Omnicast.Sdk.Types;
using Lantedor.Resources;
using Lantedor.Telnet.Interop;
using FrameDecodedEventArgs = Lantedor.Omnicast.Sdk.Events.FrameDecodedEventArgs;
using FrameReceivedEventArgs = Lantedor.Omnicast.Sdk.Events.FrameReceivedEventArgs;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
	/// <summary>
	/// Omnicast federated player which handle displaying Live and Playback video.
	/// </summary>
	public class OmnicastPlayer : LantedorService, IOmnicastPlayer
	{
		
		/// <summary>
		/// Number of consecutive invalid YUV frames that triggers the RGB renderless reinit.
		/// </summary>
		private const int ThresholdInvalidYuvFrames = 10;

		private List<Guid> m_archiversList;
		private bool m_checkYuvFramesValidity;
		private int m_countInvalidYuvFramesInARow;
		private Guid m_currentCameraGuid;
		private GxSequenceQuery m_currentQuery;
		/// <summary>
		/// Either 0 or 1. Written by CleanRenderingMemory and read by CleanDisposedRenderingMemory,
		/// both through Interlocked.
		/// </summary>
		private int m_disposeMemory;
		private RenderlessGxVideoLive m_gxVideoLive;
		private RenderlessGxVideoPlayback m_gxVideoPlayback;
		/// <summary>
		/// Timestamp handed on with every RGB or YUV frame.
		/// </summary>
		private DateTime m_latestFrameReceived;
		private GxAudioDecoder m_liveAudioDecoder;
		private MemoryMappedFile m_memoryAccessor;
		private MemoryMappedFile m_memoryAccessorToDispose;
		private MemoryMappedViewAccessor m_memoryViewAccessor;
		private MemoryMappedViewAccessor m_memoryViewAccessorToDispose;
		private OmnicastUrlInformation m_omnicastConnectionInfos;
		/// <summary>
		/// Address inside m_memoryViewAccessor, and IntPtr.Zero whenever no mapping is usable.
		/// </summary>
		private IntPtr m_ptrToRenderingMemory;
		/// <summary>
		/// Latched true once the YUV path has raised the reinit event.
		/// </summary>
		private bool m_reinitializeWithRgbRenderlessOutput;
		private IRenderingCoordinator m_renderingCoordinator;
		private int m_sizeToRenderingMemory;

		/// <summary>
		/// List of archivers to which we are logged in
		/// </summary>
		public List<Guid> ArchiversList
		{
			get { return m_archiversList; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether <see cref="OmnicastPlayer"/> will handle audio.
		/// </summary>
		/// <value>
		/// True if <see cref="OmnicastPlayer"/> will handle audio, false otherwise.
		/// </value>
		public bool AudioEnabled
		{
			get
			{
				return m_gxVideoPlayback.AudioEnable;
			}
			set
			{
				// The write is queued on the message pump like the other control calls. The getter
				// reads the control directly on the caller's thread.
				MessagePump.Instance.SafeBeginInvoke(() =>
													 {
													 	if (m_gxVideoPlayback != null)
													 		m_gxVideoPlayback.AudioEnable = value;
													 });
			}
		}

		/// <summary>
		/// Indicates whether or not we should check if the YUV frames we receive are valid.
		/// If so, instead of returning YUV frames, we will restart the playback player with
		/// the RGB renderless output active.
		/// </summary>
		public bool CheckYuvFramesValidity
		{
			get { return m_checkYuvFramesValidity; }
		}

		/// <summary>
		/// Gets or sets details about an error.
		/// </summary>
		public ErrorDetails ErrorDetails { get; private set; }

		/// <summary>
		/// Gets a value indicating whether we are logged on on the proxy.
		/// </summary>
		public bool IsLoggedOn
		{
			get
			{
				// False before Initialize, or when getting the proxy failed.
				if (GxProxyWrapper == null)
					return false;
				return GxProxyWrapper.IsLoggedOn;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the playback should loop between a pair of dates.
		/// </summary>
		public bool LoopingEnabled
		{
			get { return m_gxVideoPlayback.LoopingEnable; }
			set { m_gxVideoPlayback.LoopingEnable = value; }
		}

		/// <summary>
		/// Gets the loop end date or DateTime.MinValue.
		/// </summary>
		public DateTime LoopRangeEndTime
		{
			get
			{
				DateTime endTime;
				DateTime startTime;
				// Each loop getter calls GetLoopRange on its own, so reading start and end
				// separately makes two calls.
				m_gxVideoPlayback.GetLoopRange(out startTime, out endTime);
				return endTime;
			}
		}

		/// <summary>
		/// Gets the loop start date or DateTime.MinValue.
		/// </summary>
		public DateTime LoopRangeStartTime
		{
			get
			{
				DateTime endTime;
				DateTime startTime;
				m_gxVideoPlayback.GetLoopRange(out startTime, out endTime);
				return startTime;
			}
		}

		/// <summary>
		/// State of the current playback.
		/// </summary>
		public PlaybackState State
		{
			get { return m_gxVideoPlayback.State; }
		}

		/// <summary>
		/// Set the usage of the GxVideoLive
		/// </summary>
		public GxVideoUsage VideoUsage
		{
			set 
			{
				// Write-only. The value is queued and ignored if the live control does not exist
				// yet.
				MessagePump.Instance.SafeBeginInvoke(() =>
				{
					if (m_gxVideoLive != null)
						m_gxVideoLive.VideoUsage = value;
				});
			}
		}

		/// <summary>
		/// Stores the size of a frame from the stream's dimensions.
		/// </summary>
		protected int FrameSizeInBytes { get; set; }

		/// <summary>
		/// Gets or sets our gx controls supplier.
		/// </summary>
		private GxProxyWrapper GxProxyWrapper { get; set; }

		/// <summary>
		/// Gets or sets the rendering dimension of the stream.
		/// </summary>
		private Size RenderingDimension { get; set; }

		/// <summary>
		/// Gets or sets the dimensions of the current stream.
		/// </summary>
		private Size StreamDimension { get; set; }

		/// <summary>
		/// Invokes AsyncSequenceOpened event when new sequence is opened in a separate thread.
		/// </summary>
		public event EventHandler<AsyncSequenceOpenedEventArgs> AsyncSequenceOpened;

		/// <summary>
		/// Indicates that the bit rate has been received.
		/// </summary>
		public event EventHandler<BitRateReceivedEventArgs> BitRateReceived;

		/// <summary>
		/// Camera has been found blocked while querying it.
		/// </summary>
		public event EventHandler CameraBlocked;

		/// <summary>
		/// Camera has been found unblocked while querying it.
		/// </summary>
		public event EventHandler CameraUnblocked;

		/// <summary>
		/// Indicates that the frame rate has been received.
		/// </summary>
		public event EventHandler<FrameRateReceivedEventArgs> FrameRateReceived;

		/// <summary>
		/// Indicates that the live video has been started.
		/// </summary>
		public event EventHandler LiveVideoStarted;

		/// <summary>
		/// Indicates that the live video has been stopped.
		/// </summary>
		public event EventHandler LiveVideoStopped;

		/// <summary>
		/// Indicates that the network channel to the remote server has been closed
		/// </summary>
		public event EventHandler NetworkChannelClosed;

		/// <summary>
		/// Indicates that the playback has been started.
		/// </summary>
		public event EventHandler PlaybackStarted;

		/// <summary>
		/// Indicates that the proxy has been logged off.
		/// </summary>
		public event EventHandler ProxyLoggedOff;

		/// <summary>
		/// Indicates that the proxy has been logged on.
		/// </summary>
		public event EventHandler ProxyLoggedOn;

		/// <summary>
		/// Indicates that the proxy has failed to log on.
		/// </summary>
		public event EventHandler ProxyLogonFailed;

		/// <summary>
		/// Indicates that the there is no other choice but to start the Omnicast player 
		/// again with renderless RGB mode to be able to display the video.
		/// </summary>
		public event EventHandler ReinitWithRgbRenderlessOutputNeeded;

		/// <summary>
		/// RGB frame has been received.
		/// </summary>
		public event RgbFrameReceivedDelegate RgbVideoFrameReceived;

		/// <summary>
		/// Invokes SequenceQueryResultReceived event when new sequence is opened.
		/// </summary>
		public event EventHandler<SequenceResultsEventArgs> SequenceQueryResultReceived;

		/// <summary>
		/// Invokes UnitPlaybackUnavailable event when it is raised by archiver.
		/// </summary>
		public event EventHandler<UnitPlaybackUnavailableEventArgs> UnitPlaybackUnavailable;

		/// <summary>
		/// Either the YUV frame size or RGB frame size changed
		/// </summary>
		public event EventHandler<VideoDimensionEventArgs> VideoDimensionsChanged;

		/// <summary>
		/// Indicates that the player state has changed, playing, closed, open, etc...
		/// </summary>
		public event EventHandler<VideoPlaybackStateChangedEventArgs> VideoPlaybackStateChanged;

		/// <summary>
		/// Indicates that the virtual camera provided no output (live or playback)
		/// </summary>
		public event EventHandler<VirtualCameraNoOutputReceivedEventArgs> VirtualCameraNoOutputReceived;

		/// <summary>
		/// YUV frame has been received
		/// </summary>
		public event YuvFrameReceivedDelegate YuvVideoFrameReceived;

		/// <summary>
		/// Clean-up.
		/// </summary>
		protected override void OnDispose()
		{
            //in the Gx model, the rendering memory is shared between the D3D Image and the rendering plugin,
            //native pointers need to be cleaned up now as we cannot access them on the WPF dispatcher which might be busy
            CleanRenderingMemory();

			// CleanRenderingMemory above runs on the caller's thread, while the rest is queued on
			// the message pump. The audio decoder and the query are destroyed through the proxy,
			// so the proxy is released last.
			MessagePump.Instance.BeginInvoke(() =>
			   {
					CleanDisposedRenderingMemory();

					DestroyAudioDecoder();

					//- Destroy our objects.
					if (m_gxVideoLive != null)
					{
						// Handlers are detached before the control is released, so the released
						// control holds no handlers pointing back at this player.
						DetachLiveEvents();

						GxVideoSupplier.ReleaseLiveControl(m_gxVideoLive);
						m_gxVideoLive = null;
					}

					if (m_gxVideoPlayback != null)
					{
						DetachPlaybackEvents();

						GxVideoSupplier.ReleasePlaybackControl(m_gxVideoPlayback);
						m_gxVideoPlayback = null;
					}

					if (m_renderingCoordinator != null)
					{
						m_renderingCoordinator.Dispose();
						m_renderingCoordinator = null;
					}

					if (m_currentQuery != null)
					{
						ServiceLogger.TraceInformation("Destroy/Dispose GxSequenceQuery");

						m_currentQuery.SequenceQueryResultsReceived -= OnSequenceQueryResultReceived;

						// Destroy needs the proxy. Without it only Dispose runs on the query.
						if (GxProxyWrapper != null && GxProxyWrapper.Proxy != null)
						{
							m_currentQuery.Destroy(GxProxyWrapper.Proxy);
						}
						else
						{
							ServiceLogger.TraceWarning("The ProxyWrapper has been cleared before the GxQuery could be destroyed.");
						}
						
						m_currentQuery.Dispose();
						m_currentQuery = null;
					}

					if (GxProxyWrapper != null)
					{
						GxProxyWrapper.ProxyLoggedOff -= OnProxyLoggedOff;
						GxProxyWrapper.ProxyLoggedOn -= OnProxyLoggedOn;
						GxProxyWrapper.ProxyLogOnFailed -= OnProxyLogOnFailed;
						// Passes this, matching the owner given to GetProxy in Initialize.
						GxProxyWrapper.Release(this);
					}
				});
		}

		/// <summary>
	    /// Called when [asynch sequence open].
	    /// </summary>
	    /// <param name="sender">The sender.</param>
	    /// <param name="e">The <see cref="Lantedor.Omnicast.Sdk.Events.AsyncSequenceOpenedEventArgs"/> instance containing the event data.</param>
	    private void OnAsynchSequenceOpened(object sender, AsyncSequenceOpenedEventArgs e)
	    {
	    	if (AsyncSequenceOpened != null)
                AsyncSequenceOpened(sender, e);

            // AsyncSequenceOpened is forwarded first, whether or not the sequence holds video.
            if (!e.ContainsVideo)
            {
            	string extendedErrorMessage;
            	Lantedor.Omnicast.Sdk.Types.ErrorCode errorCode = m_gxVideoPlayback.GetLastError(out extendedErrorMessage);

                // The constant is above int.MaxValue, so unchecked turns it into the same negative
                // int the error code casts to. Only this code raises UnitPlaybackUnavailable;
                // every open without video is logged either way.
                if ((int)errorCode == unchecked((int)0x800401BB))
                    this.UnitPlaybackUnavailable.Raise(this, new UnitPlaybackUnavailableEventArgs());

                ServiceLogger.TraceInformation("OnAsynchSequenceOpened >> No sequence. {0}({1})", errorCode,
														 extendedErrorMessage ?? "empty");
            }
	    }

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnBitRateReceived(object sender, BitRateReceivedEventArgs e)
		{
			if (BitRateReceived != null)
				BitRateReceived(sender, e);
		}

		private void OnFrameDecoded(object sender, FrameDecodedEventArgs e)
		{
			ServiceLogger.TraceDebug("OnFrameDecoded >> ");
			// Live frames take their timestamp from FrameDecoded and playback frames from
			// FrameReceived. The value is what the RGB and YUV paths hand on with each frame.
			m_latestFrameReceived = e.FrameTime;
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFrameRateReceived(object sender, FrameRateReceivedEventArgs e)
		{
			if (FrameRateReceived != null)
				FrameRateReceived(sender, e);
		}

	    /// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFrameReceived(object sender, FrameReceivedEventArgs e)
		{
			ServiceLogger.TraceDebug("OnFrameReceived >> " + e.FrameTime.ToString("O"));
			m_latestFrameReceived = e.FrameTime;
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLiveVideoStarted(object sender, EventArgs e)
		{
			ServiceLogger.TraceDebug("OnLiveVideoStarted >> ");
			if (LiveVideoStarted != null)
				LiveVideoStarted(sender, e);

			// Started video always reports CameraUnblocked, whatever the entity's state.
			ValidateCameraBlocking(true);
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLiveVideoStopped(object sender, ErrorEventArgs e)
		{
			ServiceLogger.TraceDebug("OnLiveVideoStopped >> ");
			if (LiveVideoStopped != null)
				LiveVideoStopped(sender, e);

			ValidateCameraBlocking(false);
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnNetworkChannelClosed(object sender, EventArgs e)
		{
			if (NetworkChannelClosed != null)
				NetworkChannelClosed(sender, e);
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPlaybackRenderingStarted(object sender, EventArgs e)
		{
			ServiceLogger.TraceDebug("OnPlaybackRenderingStarted >> ");
			if (PlaybackStarted != null)
				PlaybackStarted(this, EventArgs.Empty);
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnProxyLoggedOff(object sender, EventArgs e)
		{
			ServiceLogger.TraceDebug("OnProxyLoggedOff >> ");
			if (ProxyLoggedOff != null)
				ProxyLoggedOff(sender, e);
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnProxyLoggedOn(object sender, EventArgs e)
		{
			ServiceLogger.TraceDebug("OnProxyLoggedOn >> ");
			if (ProxyLoggedOn != null)
				ProxyLoggedOn(sender, e);
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnProxyLogOnFailed(object sender, EventArgs e)
		{
			ServiceLogger.TraceDebug("OnProxyLogOnFailed >> ");
			if (ProxyLogonFailed != null)
				ProxyLogonFailed(sender, e);
		}

	    /// <summary>
	    /// This is called when a decoded RGB video frame arrives from the native controls
	    /// </summary>
	    /// <param name="sender">The sender.</param>
	    /// <param name="framedata">The framedata.</param>
	    /// <param name="framesize">Size of the framedata in bytes</param>
	    /// <param name="rawwidth">Raw video frame width</param>
	    /// <param name="rawheight">Raw video frame height</param>
	    /// <param name="viewablewidth">The viewablewidth.</param>
	    /// <param name="viewableheight">The viewableheight.</param>
		[HandleProcessCorruptedStateExceptions]
		unsafe private void OnRgbVideoFrameReceivedOmnicast(object sender, byte* framedata, int framesize, int rawwidth, int rawheight, int viewablewidth, int viewableheight)
		{
			if (ServiceLogger.IsPerformanceEnabled)
			{
				ServiceLogger.TracePerformance("OnRgbVideoFrameReceivedOmnicast >> ");
			}

			//Clean up disposed native rendering pointers on the processing thread, most likely a seek in the video
			CleanDisposedRenderingMemory();

			if (StreamDimension.Width != rawwidth || StreamDimension.Height != rawheight)
			{
				// 4 bytes per pixel, for example 1920x1080 gives 8,294,400 bytes. The dimension
				// event fires only when the raw size changes, not on every frame.
				FrameSizeInBytes = rawwidth * rawheight * 4;
				StreamDimension = new Size(rawwidth, rawheight);
				RenderingDimension = new System.Drawing.Size(viewablewidth, viewableheight);
				InvokeVideoDimensionsChanged();
			}

			//Pass to the parent process which will handle rendering
			RgbFrameReceivedDelegate handler = RgbVideoFrameReceived;
			if (handler != null)
			{
				handler(sender, m_latestFrameReceived, framedata, framesize, rawwidth, rawheight, viewablewidth, viewableheight);
				return;
			}

			if (framedata == null)
				return;

			// A local copy of the coordinator, since OnDispose nulls the field on the message pump
			// thread.
			IRenderingCoordinator coordinator = m_renderingCoordinator;
			if (coordinator != null)
			{
				// Frames that arrive while the coordinator is not ready are dropped, not queued.
				if (coordinator.IsReadyToRender)
				{
					// Null when InitializeRenderingMemory has not succeeded or its mapping has
					// been cleared.
					if (m_memoryAccessor == null)
					{
						ServiceLogger.TraceInformation("Cannot render this frame because our rendering memory map is not consistent with the frame we want to render.");
						return;
					}

					//Getting the currently known pointer in the define regions
					IntPtr destRgbFrame = m_ptrToRenderingMemory;
					int size = m_sizeToRenderingMemory;

					if (destRgbFrame != IntPtr.Zero)
					{
						try
						{
							//Copy the new frame
							int sizeToCopy = Math.Min(FrameSizeInBytes, framesize);
							if (size >= sizeToCopy)
								Utilities.CopyMemory(destRgbFrame, new IntPtr(framedata), sizeToCopy);
							else
								ServiceLogger.TraceInformation("Skipping copy frame because there is not enough space in the rendering memory for the RgbVideoFrameReceivedFromOmnicast.");
						}
						catch (AccessViolationException)
						{
							// This catch is reachable only because of
							// HandleProcessCorruptedStateExceptions. From .NET 4 on, access
							// violations are otherwise not delivered to managed catch blocks.
							// AutoDestroy tears down this decoding service and the frame is
							// neither copied nor rendered.
							ServiceLogger.TraceWarning("An error occured while trying to convert the frame to the RGB format. Decoding process will be restarted to ensure operations continue.");

							//redo the decoding to ensure resilience in terms of decoding operations
							this.ServiceDomain.AutoDestroy();
							return;
						}

						//Notify the parent process	to start painting
						coordinator.RenderNextFrame(m_latestFrameReceived);
					}
				}
			}
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSequenceQueryResultReceived(object sender, SequenceQueryResultEventArgs e)
		{
			ServiceLogger.TraceDebug("OnSequenceQueryResultReceived >> ");

			// The handler is copied once, so a concurrent unsubscribe cannot null it between the
			// check and the call. Rows are converted only when there is a subscriber.
			var copy = this.SequenceQueryResultReceived;
			if (copy != null)
			{
				var results = new List<SequenceResult>();
				// Each row becomes one SequenceResult. The Completed flag is passed on unchanged.
				foreach (SequenceDataSet.SequencesRow row in e.Results.Sequences)
					results.Add(new SequenceResult(row.StartTime, row.EndTime, row.ArchiverGuid));
				//Trigger the appropriate event with the appropriate arguments
				copy(this, new SequenceResultsEventArgs(e.Completed, results));
			}
		}

        /// <summary>
        /// If raised it means we switched to 3-plane YUV output instead of 4-plane RGB output. Note that each output
        /// (RGB or YUV) is mutually exclusive so there are only these two possible outputs. If we have a configuration
        /// in Omnicast however where we use RGB the frames might be sometimes YUV and we need to switch.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVideoFormatNotSupported(object sender, EventArgs e)
		{
			// Unlike the YUV threshold path, this sets no flag, so the event is raised every time
			// a control reports the format.
			InvokeReinitWithRgbRenderlessOutputNeeded();
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnVideoPlayerStateChanged(object sender, VideoPlaybackStateChangedEventArgs e)
		{
			if (VideoPlaybackStateChanged != null)
				VideoPlaybackStateChanged(sender, e);
		}

		/// <summary>
		/// Pass on event received from the native controls to the external world.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnVirtualCameraNoOutputReceived(object sender, VirtualCameraNoOutputReceivedEventArgs e)
		{
			ServiceLogger.TraceDebug("OnVirtualCameraNoOutputReceived >> ");
			if (VirtualCameraNoOutputReceived != null)
				VirtualCameraNoOutputReceived(sender, e);
		}

		/// <summary>
		/// Received Yuv video from native layer. Pass called Omnicast delegate.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="py"></param>
		/// <param name="stridey"></param>
		/// <param name="pu"></param>
		/// <param name="pv"></param>
		/// <param name="strideuv"></param>
		/// <param name="rawwidth"></param>
		/// <param name="rawheight"></param>
		/// <param name="isyuv422"></param>
		unsafe private void OnYuvVideoFrameReceivedOmnicast(object sender, byte* py, int stridey, byte* pu, byte* pv, int strideuv, int rawwidth, int rawheight, bool isyuv422)
		{
			if (ServiceLogger.IsPerformanceEnabled)
			{
				ServiceLogger.TracePerformance("OnYuvVideoFrameReceivedOmnicast >> ");
			}

			if (StreamDimension.Width != rawwidth || StreamDimension.Height != rawheight)
			{
				// Uses the same 4-bytes-per-pixel size as the RGB path, for example 640x480 gives
				// 1,228,800. The YUV callback carries no viewable size, so the rendering dimension
				// equals the raw one.
				FrameSizeInBytes = rawwidth * rawheight * 4;
				StreamDimension = new Size(rawwidth, rawheight);
				RenderingDimension = new Size(rawwidth, rawheight);
				InvokeVideoDimensionsChanged();
			}

			bool isYuvValid = true;
			//{1b40bfa5-b961-4b2b-9275-0b74187eb8db} has sometimes an invalid YUV frame, in order to correct this we count in a row the
			//invalid frames we had, when this hits the threshold we don't check the YUV frames anymore and we restart the player with
			//the renderless and fromrgb property
			if (this.m_checkYuvFramesValidity)
			{
				//Check if planes are valid
				//Random crash in libtvavienna 4.2
				//A allocating frame should be less or almost null for all of our formats, if Y plane or V plane are the same or the stride
				//is null, the plane is invalid
				if (py == pu || py == pv || strideuv == 0 || stridey == 0)
				{
					isYuvValid = false;
					m_countInvalidYuvFramesInARow++;
				}
				else
				{
					m_checkYuvFramesValidity = false;
					m_countInvalidYuvFramesInARow = 0;
				}
			}

			// Once the reinit flag is latched, every later YUV frame is dropped. While checking is
			// on, invalid frames are dropped too.
			if (!m_reinitializeWithRgbRenderlessOutput)
			{
				// Needs ThresholdInvalidYuvFrames (10) invalid frames in a row. The flag set next
				// makes this event fire at most once from this path.
				if (m_countInvalidYuvFramesInARow >= ThresholdInvalidYuvFrames && this.m_checkYuvFramesValidity)
				{
					m_reinitializeWithRgbRenderlessOutput = true;
					InvokeReinitWithRgbRenderlessOutputNeeded();
				}
				else if (isYuvValid)
				{
					YuvFrameReceivedDelegate handler = YuvVideoFrameReceived;
					if (handler != null)
					{
						handler(sender, m_latestFrameReceived, py, stridey, pu, pv, strideuv, rawwidth, rawheight, isyuv422);
					}
				}
			}
		}

		/// <summary>
		/// CloseSequence (Thread safe)
		/// </summary>
		public void CloseSequence()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.CloseSequence();
				}
			});	// End Invoke
		}

		public void ControlPtz(PtzCommandType commandType, int arg1, int arg2)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				ServiceLogger.TraceInformation("ControlPtz(CommandType = {0}, arg1 = {1}, arg2 = {2})", commandType, arg1, arg2);
				// Without a proxy the command is dropped silently.
				if (GxProxyWrapper.Proxy == null)
					return;

				// Lock and unlock go to the camera entity, and every other command goes to the
				// proxy with the camera from the live URL. arg1 and arg2 are passed on unchanged.
				if (commandType != PtzCommandType.LockPtz && commandType != PtzCommandType.UnlockPtz)
				{
					GxProxyWrapper.Proxy.ControlPTZ(m_omnicastConnectionInfos.CameraGuid, commandType, arg1, arg2);
				}
				else
				{
					IGxEntity entity = GxProxyWrapper.Proxy.GetEntity(m_omnicastConnectionInfos.CameraGuid);
					if (entity == null)
						return;
					bool isLocking = commandType == PtzCommandType.LockPtz;
					entity.LockPtz(isLocking);
				}
			});
		}

		public void FastForwardKeyFrame(int speed)
		{
			MessagePump.Instance.SafeBeginInvoke(
				() => m_gxVideoPlayback.FastForwardKeyFrame(speed));
		}

		public void FastReverseKeyFrame(int speed)
		{
			MessagePump.Instance.SafeBeginInvoke(
				() => m_gxVideoPlayback.FastReverseKeyFrame(speed));
		}

		/// <summary>
		/// Initialize our Omnicast sub-process with the host process information.
		/// </summary>
		/// <param name="liveVideoUrl">Camera's live video url.</param>
		/// <param name="reinitWithRgbRenderer">If true, the controls will decode in RGB.</param>
		/// <param name="isRenderlessOutput">Indicates whether we are using renderless output mode. Normally used to allow
		/// YUV frame processing.</param>
		/// <param name="networkAdapterBinding">Might not be empty if the client is locally doing multi-site federations.
		/// In that case Omnicast needs to filter out the cameras for which he is connected and all the storages from 
		/// this cameras that are not attached to the network adapter that matters in this case, or in rare situations 
		/// with more than 2 network adapter.</param>
		/// <returns></returns>
		public bool Initialize(string liveVideoUrl, bool reinitWithRgbRenderer, bool isRenderlessOutput, string networkAdapterBinding)
		{
			// All work is queued on the message pump and the method always returns true. Errors
			// found during the queued work are only recorded in ErrorDetails.
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				try
				{
					// For example, domain id 3 and service id 7 give "3_7_Decoded". This process
					// opens the client end, so the name has to match the one the server end is
					// created with.
					string pipeName = string.Format("{0}_{1}_Decoded", ServiceDomain.ServiceDomainId, ServiceId);
					m_renderingCoordinator = RenderingCoordinatorBuilder.GetCoordinator(InterProcessCoordinationPipeDirection.Client, OutOfProcessComponentsConfiguration.Default.RenderingCoordinatorType, pipeName, true);

					//extracting cameraguid u=,sguid=
					m_omnicastConnectionInfos = OmnicastUrlInformation.Parse(liveVideoUrl);
				}
				catch (Exception ex)
				{
					ServiceLogger.TraceWarning(ex, "An error occured while trying to parse the input string.");
					this.ErrorDetails = new ErrorDetails(Lantedor.Media.Video.ErrorCode.Unknown, 2661);
					return;
				}
				try
				{
				//Omnicast proxy
					PhysicalAddress networkAdapterID = PhysicalAddress.None;
					// An empty binding means PhysicalAddress.None. Otherwise PhysicalAddress.Parse
					// takes hex bytes, for example "00-1A-2B-3C-4D-5E".
					if (!string.IsNullOrEmpty(networkAdapterBinding))
					{
						networkAdapterID = PhysicalAddress.Parse(networkAdapterBinding);
					}
					GxProxyWrapper = GxControlsSupplier.Instance.GetProxy(
						m_omnicastConnectionInfos.Version,
						m_omnicastConnectionInfos.Directory,
						m_omnicastConnectionInfos.Username,
						m_omnicastConnectionInfos.Password,
						networkAdapterID ,
						this);
				}
				catch (NotSupportedException)
				{
					this.ErrorDetails = new ErrorDetails(Lantedor.Media.Video.ErrorCode.VersionNotSupported, 9457);
				}

				if (GxProxyWrapper == null)
				{
					this.ErrorDetails = new ErrorDetails(Lantedor.Media.Video.ErrorCode.Unknown, 2661);
					return;
				}

				GxUIProxy proxy = GxProxyWrapper.Proxy;
				if (proxy == null)
					this.ErrorDetails = new ErrorDetails(Lantedor.Media.Video.ErrorCode.Unknown, 2661);

				m_archiversList = GetArchiversList();
				// True only when both flags are set.
				bool isRenderlessInReinitWithRgb = reinitWithRgbRenderer && isRenderlessOutput;

				//Get the related gx controls to initialize
				m_gxVideoLive = GxVideoSupplier.GetLiveVideoControl(isRenderlessInReinitWithRgb);
				m_gxVideoPlayback = GxVideoSupplier.GetPlaybackVideoControl(isRenderlessInReinitWithRgb);

				OmnicastSdk sdk = GxControlsSupplier.Instance.GetSdkByVersion(m_omnicastConnectionInfos.Version);
				if (sdk == null)
				{
					ErrorDetails = new ErrorDetails(Video.ErrorCode.Unknown, GlobalResource.Language.Get(1621, m_omnicastConnectionInfos.Version));
					return;
				}

				//Create and init Sequence Query
				m_currentQuery = sdk.CreateObject<GxSequenceQuery>();
				m_currentQuery.CreateInstance(proxy);
				m_currentQuery.SourceFilter = QuerySourceFilter.Archiver;
				m_currentQuery.Guid = m_omnicastConnectionInfos.CameraGuid;
				m_currentQuery.SequenceQueryResultsReceived += OnSequenceQueryResultReceived;

				// YUV renderless output, and with it the YUV validity check, is chosen only for a
				// renderless request that is not an RGB reinit. Every other combination decodes to
				// RGB renderless.
				if (isRenderlessOutput && !reinitWithRgbRenderer)
				{
					m_checkYuvFramesValidity = true;
					m_gxVideoLive.RenderingMode = GxRenderingMode.YuvRenderless;
					m_gxVideoPlayback.RenderingMode = GxRenderingMode.YuvRenderless;
				}
				else
				{
					m_gxVideoLive.RenderingMode = GxRenderingMode.RgbRenderless;
					m_gxVideoPlayback.RenderingMode = GxRenderingMode.RgbRenderless;
				}

				try
				{
					m_gxVideoLive.Initialize(proxy);
					m_gxVideoPlayback.Initialize(proxy);
				}
				catch (InvalidComObjectException)
				{
					ErrorDetails = new ErrorDetails(Video.ErrorCode.VersionNotInstalled, 9457);
				}
				catch (Exception ex)
				{
					this.ErrorDetails = new ErrorDetails(Lantedor.Media.Video.ErrorCode.Unknown, 2661);
					ServiceLogger.TraceError(ex,
							"An error occured whild trying to instantiate GxVideoLive or GxVideoPlayback.");
				}

				try
				{
					GxProxyWrapper.ProxyLoggedOff += OnProxyLoggedOff;
					GxProxyWrapper.ProxyLoggedOn += OnProxyLoggedOn;
					GxProxyWrapper.ProxyLogOnFailed += OnProxyLogOnFailed;

					//Audio
					m_liveAudioDecoder = sdk.CreateObject<GxAudioDecoder>();
					m_liveAudioDecoder.CreateInstance(proxy);

					// Detaching first means a repeated Initialize never subscribes twice. Removing
					// a handler that is not attached does nothing.
					DetachLiveEvents();
					AttachLiveEvents();

					DetachPlaybackEvents();
					AttachPlaybackEvents();

					//When reiniting with rgb renderer, we need to init directly the live video like it has been initialized before.
					if (reinitWithRgbRenderer)
					{
						StartLiveVideo(m_omnicastConnectionInfos.CameraGuid);
					}
				}
				catch (Exception ex)
				{
					ServiceLogger.TraceError(ex,
											"An error occured while trying to initialize federated video components.");
					this.ErrorDetails = new ErrorDetails(Lantedor.Media.Video.ErrorCode.Unknown, 2661);
				}
			});

			return true;
		}

		/// <summary>
		/// Set the shared memory location to use to push RGB frames into
		/// </summary>
		/// <param name="sharedMemoryName">the address of the memory in a namespace.</param>
		/// <param name="frameSizeInBytes">the size of a frame in the memory region, normally width * height * 4 - Level 0.</param>
		public bool InitializeRenderingMemory(String sharedMemoryName, int frameSizeInBytes)
		{
			// Clears the previous pointer and size first, so a failure below leaves both at zero.
			CleanRenderingMemory();

			try
			{
				m_memoryAccessor = MemoryMappedFile.OpenExisting(sharedMemoryName);
				// The view starts at offset 0 and covers exactly frameSizeInBytes, for example
				// 8,294,400 for 1920x1080 RGB. Larger frames are skipped in the RGB path.
				m_memoryViewAccessor = m_memoryAccessor.CreateViewAccessor(0, frameSizeInBytes);
				m_sizeToRenderingMemory = frameSizeInBytes;
				// The raw pointer is usable only while m_memoryViewAccessor is undisposed, because
				// DangerousGetHandle does not add a reference to the handle.
				m_ptrToRenderingMemory = m_memoryViewAccessor.SafeMemoryMappedViewHandle.DangerousGetHandle();
				ServiceLogger.TraceInformation("Successfully opened rendering memory. Rendering memory pointer: {0} size: {1}", m_ptrToRenderingMemory, m_sizeToRenderingMemory);
			}
			catch (Exception ex)
			{
				ServiceLogger.TraceError(ex, "An error occured while trying to initialize the rendering memory in the sub-process");
				CleanRenderingMemory();
				return false;
			}
			// Returns false if the mapping opened but produced a zero pointer.
			return m_ptrToRenderingMemory != IntPtr.Zero;
		}

		/// <summary>
		/// LogOnAsync (Thread safe)
		/// </summary>
		public void LogOnAsync()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				// When already logged on, ProxyLoggedOn is raised directly, so callers get the
				// same event whichever branch runs.
				if (GxProxyWrapper.IsLoggedOn)
				{
					if (ProxyLoggedOn != null)
					{
						ProxyLoggedOn(this, EventArgs.Empty);
					}
				}
				else
				{
					GxProxyWrapper.LogOnAsynch();
				}
			});	// End Invoke
		}

		/// <summary>
		/// OpenSequence (Thread safe)
		/// </summary>
		public void OpenSequenceArchiver(Guid cameraGuid, Guid archiverGuid, DateTime startTime, DateTime endTime, bool async)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.OpenSequenceArchiver(cameraGuid, archiverGuid, startTime, endTime, async);
				}
			});	// End Invoke
		}

		/// <summary>
		/// Pause (Thread safe)
		/// </summary>
		public void Pause()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.Pause();
				}
			});	// End Invoke
		}

		/// <summary>
		/// Play (Thread safe)
		/// </summary>
		public void Play()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.Play();
				}
			});	// End Invoke
		}

		/// <summary>
		/// Seek (Thread safe)
		/// </summary>
		public void Seek(DateTime seekTime)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.Seek(seekTime);
				}
			});	// End Invoke
		}

		/// <summary>
		/// SeekNextFrame (Thread safe)
		/// </summary>
		public void SeekNextFrame()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.SeekNextFrame();
				}
			});	// End Invoke
		}

		/// <summary>
		/// SeekPreviousKeyFrame (Thread safe)
		/// </summary>
		public void SeekPreviousKeyFrame()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.SeekPreviousKeyFrame();
				}
			});	//End Invoke
		}

		/// <summary>
		/// SetLoopRange (Thread safe)
		/// </summary>
		/// <param name="startTime"></param>
		/// <param name="endTime"></param>
		public void SetLoopRange(DateTime startTime, DateTime endTime)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.SetLoopRange(startTime, endTime);
				}
			});	// End Invoke
		}

		/// <summary>
		/// SetPlaySpeed (Thread safe)
		/// </summary>
		/// <param name="speed"></param>
		public void SetPlaySpeed(PlaybackSpeed speed)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.SetPlaySpeed(speed);
				}
			});	// End Invoke
		}

		/// <summary>
		/// SetTimeLineRange (Thread safe)
		/// </summary>
		/// <param name="startTime"></param>
		/// <param name="endTime"></param>
		public void SetTimeLineRange(DateTime startTime, DateTime endTime)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				// Superior and Inferior bound the search on each side. Results arrive later
				// through OnSequenceQueryResultReceived, possibly over several events.
				m_currentQuery.SetStartDateTime(QueryComparison.Superior, startTime);
				m_currentQuery.SetEndDateTime(QueryComparison.Inferior, endTime);
				m_currentQuery.ExecuteQuery();
			});	// End Invoke
		}

		/// <summary>
		/// StartListeningLiveAudio (Thread safe)
		/// </summary>
		/// <param name="audioEncoderGuid"></param>
		public void StartListeningLiveAudio(Guid audioEncoderGuid)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_liveAudioDecoder != null)
				{
					m_liveAudioDecoder.StartListeningAudio(audioEncoderGuid);
				}
			});	// End Invoke
		}

		public void StartLiveVideo(Guid cameraGuid)
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				m_currentCameraGuid = cameraGuid;

				// Checked with false before the start request, so a blocked camera is reported
				// even if the video never starts.
				ValidateCameraBlocking(false);

				if (m_gxVideoLive != null)
				{
					m_gxVideoLive.StartLiveVideo(cameraGuid);
				}
			});	// End Invoke
		}

		/// <summary>
		/// StopListeningLiveAudio (Thread safe)
		/// </summary>
		public void StopListeningLiveAudio()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_liveAudioDecoder != null)
				{
					m_liveAudioDecoder.StopListeningAudio();
				}
			});	// End Invoke
		}

		public void StopLiveVideo()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				// An empty camera guid turns off the blocking checks in ValidateCameraBlocking.
				m_currentCameraGuid = Guid.Empty;

				if (m_gxVideoLive != null)
				{
					m_gxVideoLive.StopLiveVideo();
				}
			});	// End Invoke
		}

		/// <summary>
		/// StopPlayback (Thread safe)
		/// </summary>
		public void StopPlayback()
		{
			MessagePump.Instance.SafeBeginInvoke(() =>
			{
				if (m_gxVideoPlayback != null)
				{
					m_gxVideoPlayback.Stop();
				}
			});	// End Invoke
		}

		#region Server Commands

		#region Misc

		[UserCommand("Media player commands")]
		[DebugMethod(DisplayName = "EnableTelnetServer", Description = "Enable/Start a telnet server for the current Omnicast player")]
		internal static string EnableTelnetServer(string serverPort)
		{
			ushort portToUse;
			if (string.IsNullOrEmpty(serverPort))
			{
				// An empty argument selects the default port. Anything else must parse as an
				// unsigned 16-bit number, 0 to 65535.
				portToUse = (ushort)TelnetServer.DefaultPort;
			}
			else if (!ushort.TryParse(serverPort, out portToUse))
			{
				return "server port must be a valid numeric value for a port";
			}
			try
			{
				TelnetServer.Instance.StartServer(portToUse);
			}
			catch (Exception ex)
			{
				// Failures come back as the command's text result instead of an exception.
				return string.Format("Could not start Telnet server on port {0} : {1}\r\n\r\n{2}", portToUse, ex.Message, ex);
			}
			return string.Format("Telnet server started successfully on port {0}", portToUse);
		}

		private static bool ValidateOmnicastInfos(OmnicastUrlInformation omnicastConnectionInfos)
		{
			// Rejects null info, an empty version or an empty camera guid.
			if (omnicastConnectionInfos == null)
				return false;
			if (string.IsNullOrEmpty(omnicastConnectionInfos.Version))
				return false;
			if (omnicastConnectionInfos.CameraGuid == Guid.Empty)
				return false;
			return true;
		}

		/// <summary>
		/// Attach Events from native controls.
		/// </summary>
		private unsafe void AttachLiveEvents()
		{
			if (m_gxVideoLive != null)
			{
				//The render less YUV has a property to tell it to convert out of RGB
				m_gxVideoLive.YuvVideoFrameReceived += OnYuvVideoFrameReceivedOmnicast;
				m_gxVideoLive.RgbVideoFrameReceived += OnRgbVideoFrameReceivedOmnicast;
				m_gxVideoLive.FrameRateReceived += OnFrameRateReceived;
				m_gxVideoLive.BitRateReceived += OnBitRateReceived;
				m_gxVideoLive.VideoFormatNotSupported += OnVideoFormatNotSupported;
				m_gxVideoLive.FrameDecoded += OnFrameDecoded;
				m_gxVideoLive.VirtualCameraNoOutputReceived += OnVirtualCameraNoOutputReceived;
				m_gxVideoLive.DeviceStarted += OnLiveVideoStarted;
				m_gxVideoLive.VideoStopped += OnLiveVideoStopped;
			}
		}

		/// <summary>
		/// Attach Events from native controls.
		/// </summary>
		private unsafe void AttachPlaybackEvents()
		{
			if (m_gxVideoPlayback != null)
			{
				//The render less YUV has a property to tell it to convert out of RGB
				m_gxVideoPlayback.YuvVideoFrameReceived += OnYuvVideoFrameReceivedOmnicast;
				m_gxVideoPlayback.RgbVideoFrameReceived += OnRgbVideoFrameReceivedOmnicast;
				m_gxVideoPlayback.RenderingStarted += OnPlaybackRenderingStarted;
				m_gxVideoPlayback.AsyncSequenceOpened += OnAsynchSequenceOpened;
				m_gxVideoPlayback.FrameReceived += OnFrameReceived;
				m_gxVideoPlayback.FrameRateReceived += OnFrameRateReceived;
				m_gxVideoPlayback.BitRateReceived += OnBitRateReceived;
				m_gxVideoPlayback.VideoFormatNotSupported += OnVideoFormatNotSupported;
				m_gxVideoPlayback.VideoPlaybackStateChanged += OnVideoPlayerStateChanged;
				m_gxVideoPlayback.NetworkChannelClosed += OnNetworkChannelClosed;
			}
		}

		private void CleanDisposedRenderingMemory()
		{
			//1. Dispose scheduled memory pointers to cleanup
			// Cleanup to do in the parent thread, normally this thread is calling into the parent thread so it will wait for it
			// to finish before it resumes and returns and accesses the now if needed deleted memory pointers
			int result = Interlocked.CompareExchange(ref m_disposeMemory, 1, 0);
			if (result == 1)
			{
				if (m_memoryViewAccessorToDispose != null)
				{
					m_memoryViewAccessorToDispose.Dispose();
					m_memoryViewAccessorToDispose = null;
				}

				if (m_memoryAccessorToDispose != null)
				{
					m_memoryAccessorToDispose.Dispose();
					m_memoryAccessorToDispose = null;
				}
			}
		}

		private void CleanRenderingMemory()
		{
			try
			{
				if (m_memoryViewAccessor != null)
				{
					m_memoryViewAccessorToDispose = m_memoryViewAccessor;
					m_memoryViewAccessor = null;
				}

				if (m_memoryAccessor != null)
				{
					m_memoryAccessorToDispose = m_memoryAccessor;
					m_memoryAccessor = null;
				}
			}
			catch (Exception ex)
			{
				ServiceLogger.TraceError(ex, "An error occured while cleaning the rendering pointers, auto-destroying the decoding service.");
				AutoDestroy();
			}
			finally
			{
				// This runs even when clearing throws. OnRgbVideoFrameReceivedOmnicast skips the
				// copy while the pointer is zero, so zeroing it here stops writes into the old
				// region.
				m_ptrToRenderingMemory = IntPtr.Zero;
				m_sizeToRenderingMemory = 0;

				//Schedule the disposal for next time we are on the processing thread
				Interlocked.Exchange(ref m_disposeMemory, 1);
			}
		}

		private void DestroyAudioDecoder()
		{
			//- Destroy Audio.
			if (m_liveAudioDecoder != null)
			{
				// Destroy needs the proxy, so this must run before GxProxyWrapper.Release in
				// OnDispose.
				m_liveAudioDecoder.Destroy(GxProxyWrapper.Proxy);
				m_liveAudioDecoder.Dispose();
				m_liveAudioDecoder = null;
			}
		}

		/// <summary>
		/// Detach Events from native controls.
		/// </summary>
		private unsafe void DetachLiveEvents()
		{
			if (m_gxVideoLive != null)
			{
				//The render less YUV has a property to tell it to convert out of RGB
				m_gxVideoLive.RgbVideoFrameReceived -= OnRgbVideoFrameReceivedOmnicast;
				m_gxVideoLive.YuvVideoFrameReceived -= OnYuvVideoFrameReceivedOmnicast;
				m_gxVideoLive.FrameRateReceived -= OnFrameRateReceived;
				m_gxVideoLive.BitRateReceived -= OnBitRateReceived;
				m_gxVideoLive.VideoFormatNotSupported -= OnVideoFormatNotSupported;
				m_gxVideoLive.FrameDecoded -= OnFrameDecoded;
				m_gxVideoLive.VirtualCameraNoOutputReceived -= OnVirtualCameraNoOutputReceived;
				m_gxVideoLive.DeviceStarted -= OnLiveVideoStarted;
				m_gxVideoLive.VideoStopped -= OnLiveVideoStopped;
			}
		}

		/// <summary>
		/// Detach Events from native controls.
		/// </summary>
		private unsafe void DetachPlaybackEvents()
		{
			if (m_gxVideoPlayback != null)
			{
				//The render less YUV has a property to tell it to convert out of RGB
				m_gxVideoPlayback.YuvVideoFrameReceived -= OnYuvVideoFrameReceivedOmnicast;
				m_gxVideoPlayback.RgbVideoFrameReceived -= OnRgbVideoFrameReceivedOmnicast;
				m_gxVideoPlayback.RenderingStarted -= OnPlaybackRenderingStarted;
				m_gxVideoPlayback.AsyncSequenceOpened -= OnAsynchSequenceOpened;
				m_gxVideoPlayback.FrameReceived -= OnFrameReceived;
				m_gxVideoPlayback.FrameRateReceived -= OnFrameRateReceived;
				m_gxVideoPlayback.BitRateReceived -= OnBitRateReceived;
				m_gxVideoPlayback.VideoPlaybackStateChanged -= OnVideoPlayerStateChanged;
				m_gxVideoPlayback.NetworkChannelClosed -= OnNetworkChannelClosed;
				m_gxVideoPlayback.VideoFormatNotSupported -= OnVideoFormatNotSupported;
			}
		}

		/// <summary>
		/// Get the list of archivers that has been connected to since the log on
		/// </summary>
		/// <returns></returns>
		private List<Guid> GetArchiversList()
		{
			// Keeps only Archiver and ArchiverEvent_2_2 sources. The list is empty when none are
			// found.
			List<Guid> guidList = GxProxyWrapper.Proxy.GetEntityList(GxEntityType.SourceEntity);
			var archiversGuidList = new List<Guid>();

			foreach (Guid guid in guidList)
			{
				IGxEntity entity = GxProxyWrapper.Proxy.GetEntity(guid);
				if (entity.ApplicationType == GxAppType.Archiver || entity.ApplicationType == GxAppType.ArchiverEvent_2_2)
				{
					archiversGuidList.Add(entity.Guid);
				}
			}

			return archiversGuidList;
		}

		private void InvokeReinitWithRgbRenderlessOutputNeeded()
		{
			// Reads the event field twice, unlike InvokeVideoDimensionsChanged which copies it
			// first.
			if (ReinitWithRgbRenderlessOutputNeeded != null)
				ReinitWithRgbRenderlessOutputNeeded(this, EventArgs.Empty);
		}

		private void InvokeVideoDimensionsChanged()
		{
			// The handler is copied once so an unsubscribe between the check and the call cannot
			// null it.
			var copy = VideoDimensionsChanged;
			if (copy != null)
			{
				copy(this, new VideoDimensionEventArgs(StreamDimension, RenderingDimension, FrameSizeInBytes));
			}
		}

		private void ValidateCameraBlocking(bool videoStarted)
		{
			// Does nothing when no camera is set or the proxy is logged off. With videoStarted
			// true, CameraUnblocked is always raised; with false, the event follows the entity's
			// blocked state.
			if (m_currentCameraGuid != Guid.Empty && GxProxyWrapper.Proxy.IsLoggedOn)
			{
				IGxEntity entity = GxProxyWrapper.Proxy.GetEntity(m_currentCameraGuid);
				if (entity.IsBlocked() && !videoStarted)
				{
					this.CameraBlocked.Raise(this);
				}
				else
					this.CameraUnblocked.Raise(this);
			}
		}

		#endregion Misc

		#endregion Server Commands

	}
}
