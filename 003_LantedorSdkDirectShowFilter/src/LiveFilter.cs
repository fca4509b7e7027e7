/*
 * Supplies decoded live video frames from a camera to the ImageSourceFilter's output samples. Load
 * sets the frame period, connects to the directory through ConnectionManager and builds a live
 * MediaPlayerProxy for the chosen camera. The player's FrameReceived callback keeps only the
 * newest decoded frame in m_currentFrame and signals m_frameReady. FillBuffer paces itself to the
 * configured frame rate, waits for that signal, takes the frame under a lock on the player and
 * copies it into the sample through the parent. Load must run before Run or FillBuffer, and
 * Dispose shuts the player down and releases any pending frame.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using Lantedor.Diagnostics.Logging;
using Lantedor.Layla.IO;
using Lantedor.Media;
using Lantedor.Media.Core.PlatformIntegration;
using Lantedor.Media.Core.Streaming;
using Lantedor.Media.Events;
using Lantedor.Sdk.DirectShowFilter.DirectShow;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Media.CodecPlugins;
using Lantedor.Sentinel.Common.Media.CodecPlugins.Deinterlace;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Guid = System.Guid;
using Lantedor.Media.Core.Session;
using System.Net.NetworkInformation;

namespace Lantedor.Sdk.DirectShowFilter
{
   /// <summary>
   /// Live data source
   /// </summary>
   public class LiveFilter : IDisposable
   {
      #region Fields

      private readonly ILogger m_logger;

      /// <summary>
      /// Set first thing in Dispose, so the FillBuffer wait loop and the frame callback both stop
      /// once disposal begins.
      /// </summary>
      private bool m_disposed;
      /// <summary>
      /// Updated by the player's encryption event. While true, FillBuffer stops waiting for frames
      /// and returns S_FALSE if none is pending.
      /// </summary>
      private bool m_isEncrypted;
      /// <summary>
      /// Holds at most one pending frame, the newest one, with a reference added by the callback.
      /// All reads and swaps happen under a lock on m_mediaPlayer.
      /// </summary>
      private DecodedFrameReceivedEventArgs m_currentFrame;
      
      //Time management
      private DateTime m_nextFrameTime = DateTime.MinValue;
      /// <summary>
      /// Manual-reset event signalled by each decoded frame; FillBuffer resets it before waiting.
      /// </summary>
      private readonly ManualResetEvent m_frameReady = new ManualResetEvent(false);

      //Directory System Proxy.  Session and network are singletons, other objects are not.
      private IDatastoreProxy m_proxy;

      //Parent filter
      private ImageSourceFilter m_parent;

      //MediaPlayer
      private MediaPlayerProxy m_mediaPlayer;
      /// <summary>
      /// Player configuration built in InitializeVideo and kept for the player's lifetime.
      /// </summary>
      private MediaPlayerConfiguration m_parameters;
      #endregion Fields

      public LiveFilter(ImageSourceFilter parent)
      {
         // A logger is created per instance and disposed again in Dispose.
         m_logger = GlobalLogManager.CreateInstanceLogger(this);
         m_parent = parent;
      }

      #region IDisposable Members

      public void Dispose()
      {
         // Repeated Dispose calls do nothing after the first one.
         if (!m_disposed)
         {
            m_disposed = true;

            // Shutdown runs before the event is closed so that no callback can still reach
            // m_frameReady through the player.
            Shutdown();
            if (m_logger != null)
            {
               ((IDisposable)m_logger).Dispose();
            }
            // Closing the event last means a FillBuffer call still waiting on it must already have
            // left its loop.
            m_frameReady.Close();
         }
      }
      #endregion IDisposable

      #region Dynamic virtual camera source management

      /// <summary>
      /// Load the data source (and establishes the connection to the server(proxy))
      /// </summary>
      /// <returns>Error</returns>
      public int Load()
      {
         // The frame period is in 100-nanosecond units. For example, Fps 25 gives 10,000,000 / 25
         // = 400,000. A value of -1 means no rate was configured and falls back to 333,333, about
         // 30 frames per second.
         if (m_parent.FilterParameters.Fps != -1)
         {
            m_parent.AvgTimePerFrame = 10000000 / m_parent.FilterParameters.Fps; //1 second (10 000 000 * 100 nanosecond) // 30 fps
         }
         else
         {
            //30 fps
            m_parent.AvgTimePerFrame = 333333;
         }

         //Connection to the server
         m_proxy = ConnectionManager.Instance.GetDirectoryProxy(m_parent.FilterParameters.Directory, 
            m_parent.FilterParameters.Username, 
            m_parent.FilterParameters.Password,
            m_parent.Configuration.DirectoryLoginTimeout);
         
         // Without a directory connection no camera can be resolved, so loading fails with E_FAIL
         // before any events are hooked.
         if (m_proxy == null)
         {
            m_logger.TraceError("Load fail to connect to directory");
            return (int)COMHelper.E_FAIL;
         }

         // Connection lost/recovered
         m_proxy.LoggedOff += Proxy_LoggedOff;
         // These handlers only log; connection loss does not stop or restart the player.
         m_proxy.LoggedOn += Proxy_LoggedOn;

         // If the player cannot be built, Load returns E_FAIL even though the proxy events stay
         // subscribed.
         if (!InitializeVideo())
         {
            return (int)COMHelper.E_FAIL;
         }

         return (int)COMHelper.S_OK;
      }

      /// <summary>
      /// Stops the stream.
      /// </summary>
      public void Stop()
      {
         // Resetting the pacing time makes the next FillBuffer deliver at once instead of sleeping
         // to an old deadline.
         m_nextFrameTime = DateTime.MinValue;
         // The player is paused, not stopped, so a later Run can resume the live stream on the
         // same player.
         m_mediaPlayer?.Pause();
      }

      /// <summary>
      /// Pauses the stream.
      /// </summary>
      public void Pause()
      {
         // Graph pause is handled exactly like Run, so live decoding continues while the graph is
         // paused.
         Run();
      }

      /// <summary>
      /// Runs the stream.
      /// </summary>
      public void Run()
      {
         // Resetting the pacing deadline lets the first frame after Run go out without waiting.
         m_nextFrameTime = DateTime.MinValue;
         if (m_mediaPlayer != null)
         {
            // The live stream is restarted only if it is not already playing live or the player
            // has failed or ended. This avoids restarting a healthy stream on every Run.
            if (!m_mediaPlayer.IsPlayingLiveStream || m_mediaPlayer.State == PlayerState.Failed || m_mediaPlayer.State == PlayerState.End)
            {
               m_mediaPlayer.PlayLive();
            }
         }
      }


      /// <summary>
      /// Fills the sample buffer.
      /// </summary>
      /// <param name="sample">The sample.</param>
      /// <returns></returns>
      public int FillBuffer(ref IMediaSampleImpl sample)
      {
         IntPtr bmpPtr = IntPtr.Zero;

         DecodedFrameReceivedEventArgs frame = null;

         try
         {
            if (m_parent.FilterParameters.Fps != -1)
            {
               // Sleeps until the deadline set by the previous call. After Run or Stop the
               // deadline is DateTime.MinValue, so the difference is negative and there is no
               // sleep.
               TimeSpan differenceFrame = m_nextFrameTime - DateTime.Now;
               if (differenceFrame.TotalMilliseconds > 0)
               {
                  Thread.Sleep((int)differenceFrame.TotalMilliseconds);
               }
               // DateTime ticks are also 100 nanoseconds, so AvgTimePerFrame is added directly.
               // For example, 400,000 ticks makes the next deadline 40 ms away.
               m_nextFrameTime = new DateTime(DateTime.Now.Ticks + m_parent.AvgTimePerFrame);
            }

            // Resetting before the loop is safe: a frame that arrived earlier is already in
            // m_currentFrame, so the loop condition fails without waiting.
            m_frameReady.Reset();

            while (m_currentFrame == null
                   && !m_disposed && !m_isEncrypted
                   && m_parent.State != FilterState.Stopped
                   && m_parent.State != FilterState.Stopping)
            {
               // Each wait lasts at most 500 ms, so the loop re-checks disposal, encryption and
               // filter state even if frames stop arriving.
               m_frameReady.WaitOne(500); // Timed out to account for data source failure
            }

            if (m_disposed)
            {
               return (int)COMHelper.S_FALSE;
            }

            //Take the current frame; it is released once copied
            if (m_mediaPlayer != null)
            {
               // Taking the frame and clearing the field under the player lock keeps the callback
               // from releasing or replacing it during the swap.
               lock (m_mediaPlayer)
               {
                  frame = m_currentFrame;
                  m_currentFrame = null;
               }
            }

            // With no frame to show (encrypted, stopped or no player), the call returns S_FALSE
            // and the sample is not filled.
            if (frame == null)
            {
               // No frame to display
               return (int)COMHelper.S_FALSE;
            }

            //Retrieve the pointer to the buffer
            sample.GetPointer(out bmpPtr);
            // The parent converts the frame into the sample's buffer, and the actual data length
            // is then set to the current output format's image size.
            m_parent.FillBufferFromFrame(frame, bmpPtr);

            sample.SetActualDataLength(m_parent.CurrentOutput.ImageSize);

            //Force all samples to be key frames since VirtualCamera is good with this scenario
            sample.SetSyncPoint(true);
         }
         finally
         {
            // This Release balances the AddRef in OnVideoFrameDecoded, so each frame taken here is
            // released once, even if copying throws.
            frame?.Release();
         }
         // Zero is S_OK: the sample holds one full frame.
         return 0;
      }

      /// <summary>
      /// Initializes the video component
      /// </summary>
      private bool InitializeVideo()
      {
         // Camera entity resolved from the directory; it stays null if lookup fails.
         IBOCamera camera = null;
         if (m_mediaPlayer != null)
         {
            // An existing player is reused, so calling Load again does not create a second one.
            return true;
         }

         try
         {
            m_logger.TraceInformation("InitializeVideo");
            //StreamDescription
            if (m_parent.FilterParameters.Camera != -1)
            {
               // The numeric camera id takes priority; the GUID is used only when the id is -1.
               camera = m_proxy.EntityManager.GetEntity<IBOCamera>(m_parent.FilterParameters.Camera, true);
            }
            else
            {
               camera = m_proxy.EntityManager.GetEntity<IBOCamera>(m_parent.FilterParameters.CameraGuid, true);
            }

            if (camera == null)
            {
               // The log records the numeric id even when the lookup used the GUID.
               m_logger.TraceError("Camera {0} not found", m_parent.FilterParameters.Camera);
               return false;
            }

            StreamUsage streamUsage;
            switch (m_parent.FilterParameters.StreamUsage)
            {
               // StreamUsage values 1 to 4 map to Live, Playback, Panoramic and Export; any other
               // value uses the enum's default.
               case 1:
                  streamUsage = StreamUsage.Live;
                  break;
               case 2:
                  streamUsage = StreamUsage.Playback;
                  break;
               case 3:
                  streamUsage = StreamUsage.Panoramic;
                  break;
               case 4:
                  streamUsage = StreamUsage.Export;
                  break;
               default:
                  streamUsage = default(StreamUsage);
                  break;
            }

            //Get the video stream of the specific camera.
            StreamCollection streams = camera.GetStreams(m_proxy.EntityManager.SystemConfiguration.LocalNetwork, streamUsage);

            //Always replace since editing
            streams.Add(camera.EntityGuid, StreamingType.Video, StreamingMode.RecordingServer, streamUsage);
            // Recording-server and edge-recording video streams for the camera are both added to
            // the collection taken from the local network.
            streams.Add(camera.EntityGuid, StreamingType.Video, StreamingMode.EdgeRecording, streamUsage);

            StreamSpecifications currentStreamSpecifications = new StreamSpecifications(
                        streams,
                        streamUsage,
                        NetworkTransport.Default,
                        null,
                        false);

            // The player is configured for live use, with deinterlacing taken from the filter
            // parameters and smooth reverse playback turned off.
            m_parameters = new MediaPlayerConfiguration(MediaComponentUsage.Live, camera.EntityGuid, currentStreamSpecifications, new DirectoryProxyPlatformAdapter(m_proxy), new DecodingPipelineConfiguration { IsDeinterlacingEnabled = m_parent.FilterParameters.DeInterlacing }, null) { IsSmoothReversePlaybackEnabled = false };

            //must be a valid player
            m_mediaPlayer = new MediaPlayerProxy(false, true, "Player");

            //Start the player
            IAsyncResult asyncResult = m_mediaPlayer.BeginInitialize(m_parameters, null, null);

            // Calling EndInitialize right after BeginInitialize blocks until the player is ready,
            // so Load returns only once initialization has finished or thrown.
            m_mediaPlayer.EndInitialize(asyncResult);

            //Live caching has to be disabled
            m_mediaPlayer.IsLiveCachingEnabled = false;

            //specific configuration
            m_mediaPlayer.ConfigureAdditionalParameter("ApplicationGuid", m_proxy.ApplicationGuid);
            // The player receives the proxy's application and current-user GUIDs.
            m_mediaPlayer.ConfigureAdditionalParameter("UserApplicationGuid", m_proxy.CurrentUserGuid);

            //set the path of native dll (codec) this is specific for this filter
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Codec binaries are looked up in the folder that holds this assembly.
            m_mediaPlayer.ConfigureAdditionalParameter("AvCodecPath", path);

            // Handlers are attached only after initialization succeeds, so no frame reaches the
            // callback before the player is fully set up.
            m_mediaPlayer.FrameReceived += OnVideoFrameDecoded;
            m_mediaPlayer.EncryptionStateChanged += OnEncryptionVideoFrameChanged;

            return true;
         }
         catch (Exception ex)
         {
            // Any failure is logged and reported as false, which makes Load return E_FAIL.
            m_logger.TraceError(ex, "Exception Initialize");

         }
         return false;
      }

      /// <summary>
      /// Shut down the media engine
      /// </summary>
      private void Shutdown()
      {
         try
         {
            m_logger.TraceInformation("Shutdown");
            if (m_mediaPlayer != null)
            {
               // A pending frame is released under the same lock the callback uses, so it cannot
               // be swapped in the middle of the release.
               lock (m_mediaPlayer)
               {
                  if (m_currentFrame != null)
                  {
                     m_currentFrame.Release();
                     m_currentFrame = null;
                  }
               }
               // The player is stopped before the handlers are detached and it is disposed, so
               // decoding has ended first. The field is then cleared, which makes FillBuffer and
               // the callback treat the source as gone.
               m_mediaPlayer.Stop();
               m_mediaPlayer.FrameReceived -= OnVideoFrameDecoded;
               m_mediaPlayer.EncryptionStateChanged -= OnEncryptionVideoFrameChanged;
               m_mediaPlayer.Dispose();
               m_mediaPlayer = null;
            }
         }
         catch (Exception ex)
         {
            // Shutdown errors are logged and swallowed so that Dispose can still close the event.
            m_logger.TraceError(ex, "Exception ShutdownVideo");
         }
      }

      /// <summary>
      /// Encryption state changed 
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="esea"></param>
      private void OnEncryptionVideoFrameChanged(object sender, EncryptionStateChangedEventArgs esea)
      {
         // No frames are dropped here; the flag only ends FillBuffer's wait loop.
         m_isEncrypted = esea.IsEncrypted;
      }

      /// <summary>
      /// Video frame decoded
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="frea"></param>
      private void OnVideoFrameDecoded(object sender, FrameReceivedEventArgs frea)
      {
         //Copy the DecodedFrameReceivedEventArgs
         DecodedFrameReceivedEventArgs f = (DecodedFrameReceivedEventArgs)frea;

         // Frames with no content, or arriving while the filter is stopped, the player is gone or
         // disposal has begun, are ignored without taking a reference.
         if (f.FrameContent == null || m_parent.State == FilterState.Stopped || m_mediaPlayer == null || m_disposed)
         {
            return;
         }

         try
         {
            lock (m_mediaPlayer)
            {
               // Only the newest frame is kept: an unconsumed older frame is released and
               // replaced. This means a slow FillBuffer skips frames instead of queueing them.
               m_currentFrame?.Release();
               // The added reference keeps the frame alive after the event returns, until
               // FillBuffer or Shutdown releases it.
               f.AddRef();
               m_currentFrame = f;
            }

            // Signalling after the lock is released wakes a waiting FillBuffer, which then takes
            // the frame under the same lock.
            m_frameReady.Set();
         }
         catch (Exception ex)
         {
            m_logger.TraceError(ex, "Exception OnVideoFrameDecoded");
         }
      }

      /// <summary>
      /// Inform the user that the application is not connected anymore
      /// </summary>
      private void Proxy_LoggedOff(object sender, LoggedOffEventArgs e)
      {
         // Logging is the only response; playback is left untouched.
         m_logger.TraceInformation("Connection lost with Directory...");
      }

      /// <summary>
      /// Inform the user that the application is restored with directory
      /// </summary>
      private void Proxy_LoggedOn(object sender, LoggedOnEventArgs e)
      {
         // Logging is the only response; the player is not restarted.
         m_logger.TraceInformation("Connection recovered with Directory...");
      }

      #endregion Dynamic virtual camera source management
   }
}
