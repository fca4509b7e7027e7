/*
 * Pools reusable live-video controls, playback controls and audio decoders in three static lists
 * guarded by one lock and shared by every caller in the process. A Get method hands out a pooled
 * object when one exists and otherwise builds a new one; the matching Release method puts it back
 * for the next caller. Taking from index 0 and appending on release means the object released
 * longest ago is reused first: release A, then B, and the next get returns A.
 */
namespace Lantedor.MediaExtensions.Omnicast.ActiveX
{
    using System;
    using System.Collections.Generic;
    using Lantedor.Media;
    using Lantedor.Omnicast.Sdk;
    using Lantedor.Omnicast.Sdk.Controls.WPF;
    using Lantedor.Omnicast.Sdk.Types;

    /// <summary>
    /// The video supplier handles the live and playback video controls.
    /// It is instanciated by the <see cref="GxMediaExtension"/>
    /// </summary>
    internal class GxVideoSupplier
    {
        /// <summary>
        /// Holds the available live video controls.
        /// </summary>
        private static readonly List<RenderlessGxVideoLive> AvailableLiveControls = new List<RenderlessGxVideoLive>();

        /// <summary>
        /// Holds the available playback video controls.
        /// </summary>
        private static readonly List<RenderlessGxVideoPlayback> AvailablePlaybackControls = new List<RenderlessGxVideoPlayback>();

        /// <summary>
        /// Holds the available audio decoders
        /// </summary>
        private static readonly List<GxAudioDecoder> AvailableAudioDecoders = new List<GxAudioDecoder>();

        /// <summary>
        /// Static synchronization root
        /// </summary>
        private static readonly object StaticSyncRoot = new object();

        public static RenderlessGxVideoLive GetLiveVideoControl(bool forceCreation)
        {
            // All three pools share StaticSyncRoot, so a get on one pool waits on a release to
            // another.
            lock (StaticSyncRoot)
            {
                if (AvailableLiveControls.Count > 0)
                {
                    var videoControl = AvailableLiveControls[0];
                    AvailableLiveControls.Remove(videoControl);
                    return videoControl;
                }

                // Only reached when the pool is empty; new live controls are set to indirect
                // rendering, while pooled ones keep whatever mode they already had.
                return new RenderlessGxVideoLive
                           {
                               RenderingMode = GxRenderingMode.Indirect
                           } ;
            }
        }

        public static RenderlessGxVideoPlayback GetPlaybackVideoControl(bool forceCreation)
        {
            lock (StaticSyncRoot)
            {
                if (AvailablePlaybackControls.Count > 0)
                {
                    var videoControl = AvailablePlaybackControls[0];
                    AvailablePlaybackControls.Remove(videoControl);
                    return videoControl;
                }

                return new RenderlessGxVideoPlayback();
            }
        }

        public static GxAudioDecoder GetAudioDecoder(OmnicastSdk sdkByVersion, GxUIProxy gxUiProxy)
        {
            lock (StaticSyncRoot)
            {
                if (AvailableAudioDecoders.Count > 0)
                {
                    var audioDecoder = AvailableAudioDecoders[0];
                    AvailableAudioDecoders.Remove(audioDecoder);
                    return audioDecoder;
                }

                // The sdk and proxy arguments are used only here: a pooled decoder is returned as
                // it is, whatever proxy the caller passed.
                var newAudioDecoder = sdkByVersion.CreateObject<GxAudioDecoder>();
                newAudioDecoder.CreateInstance(gxUiProxy);
                return newAudioDecoder;
            }
        }

        public static void ReleaseLiveControl(RenderlessGxVideoLive control)
        {
            lock (StaticSyncRoot)
            {
                // Ignoring a control that is already pooled keeps one object from being listed
                // twice and then handed to two callers.
                if (AvailableLiveControls.Contains(control))
                {
                    return;
                }

                // Restarts the control's unused-time count at zero on every return to the pool.
                control.UnusedTimeInMinutes = 0;
                AvailableLiveControls.Add(control);
            }
        }

        public static void ReleasePlaybackControl(RenderlessGxVideoPlayback control)
        {
            lock (StaticSyncRoot)
            {
                if (AvailablePlaybackControls.Contains(control))
                {
                    return;
                }

                control.UnusedTimeInMinutes = 0;
                AvailablePlaybackControls.Add(control);
            }
        }

        public static void ReleaseAudioDecoder(GxAudioDecoder audioDecoder)
        {
            lock (StaticSyncRoot)
            {
                if (AvailableAudioDecoders.Contains(audioDecoder))
                {
                    return;
                }

                // Decoders, unlike the video controls, carry no unused-time value to reset when
                // pooled.
                AvailableAudioDecoders.Add(audioDecoder);
            }
        }
    }
}
