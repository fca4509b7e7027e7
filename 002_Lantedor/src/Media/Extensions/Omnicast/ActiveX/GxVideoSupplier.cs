/*
 * Pools renderless live and playback video controls so released ones can be handed out again
 * instead of recreated. Callers take a control with GetLiveVideoControl or GetPlaybackVideoControl
 * and return it with the matching Release method, which puts it in an available list and a
 * disposal-check list. A one-minute timer ages every pooled control; once one has sat unused for
 * the configured number of minutes, the timer removes it from both lists and posts its Dispose to
 * the MessagePump thread. All list access is serialized on StaticSyncRoot.
 */
namespace Lantedor.Media.Extensions.Omnicast.ActiveX
{
    using Lantedor.Media.Extensions.Omnicast;
    using Lantedor.Omnicast.Sdk.Controls.WPF;
    using Lantedor.Omnicast.Sdk.Types;
    using System;
    using System.Collections.Generic;
    using System.Threading;

    internal class GxVideoSupplier
    {
        /// <summary>
        /// A control is in an Available list exactly when it is in the matching ToCheckForDisposal
        /// list, because every method here adds it to or removes it from both together.
        /// </summary>
        private static readonly List<RenderlessGxVideoLive> AvailableLiveControls = new List<RenderlessGxVideoLive>();
        private static readonly List<RenderlessGxVideoPlayback> AvailablePlaybackControls = new List<RenderlessGxVideoPlayback>();
        private static readonly Timer DisposeTimer;
        private static readonly object StaticSyncRoot = new object();
        private static readonly List<RenderlessGxVideoLive> ToCheckForDisposalLive = new List<RenderlessGxVideoLive>();
        private static readonly List<RenderlessGxVideoPlayback> ToCheckForDisposalPlayback = new List<RenderlessGxVideoPlayback>();

        static GxVideoSupplier()
        {
            ReuseLiveControls = true;
            // The zero due time can run OnCleanCheck once right away; Change then makes it fire
            // every minute after a one-minute wait.
            DisposeTimer = new Timer(OnCleanCheck, null, 0, 0);
            DisposeTimer.Change(TimeSpan.FromMinutes(1.0), TimeSpan.FromMinutes(1.0));
        }

        /// <summary>
        /// Gets or sets the reuse of live controls.
        /// </summary>
        /// <value>The reuse of live controls.</value>
        public static bool ReuseLiveControls { get; set; }

        private static void OnCleanCheck(object state)
        {
            lock (StaticSyncRoot)
            {
                var minutesToKeep = OmnicastMediaExtensionConfiguration.Default.DefaultMinutesToKeepGxVideo;
                var toDispose = new List<RenderlessGxVideoLive>();
                foreach (var gxVideoLive in ToCheckForDisposalLive)
                {
                    // Each tick adds one minute, so with the default of 10 a control released with
                    // its count at 0 is selected on the tenth tick after its release.
                    gxVideoLive.UnusedTimeInMinutes++;
                    if (gxVideoLive.UnusedTimeInMinutes == minutesToKeep)
                    {
                        toDispose.Add(gxVideoLive);
                    }
                }

                // Removal happens in a second pass because changing ToCheckForDisposalLive while
                // enumerating it would throw.
                foreach (RenderlessGxVideoLive gxVideoLive in toDispose)
                {
                    var control = gxVideoLive;
                    // Dispose is queued on the MessagePump thread rather than run here. The
                    // control is dropped from both lists so it can no longer be handed out.
                    MessagePump.Instance.BeginInvoke(control.Dispose);
                    ToCheckForDisposalLive.Remove(gxVideoLive);
                    AvailableLiveControls.Remove(gxVideoLive);
                }

                var toDisposePlayback = new List<RenderlessGxVideoPlayback>();
                foreach (var gxVideoLive in ToCheckForDisposalPlayback)
                {
                    gxVideoLive.UnusedTimeInMinutes++;
                    if (gxVideoLive.UnusedTimeInMinutes == minutesToKeep)
                    {
                        toDisposePlayback.Add(gxVideoLive);
                    }
                }

                foreach (RenderlessGxVideoPlayback gxVideoLive in toDisposePlayback)
                {
                    var control = gxVideoLive;
                    MessagePump.Instance.BeginInvoke(control.Dispose);
                    ToCheckForDisposalPlayback.Remove(gxVideoLive);
                   AvailablePlaybackControls.Remove(gxVideoLive);
                }
            }
        }
        /// <summary>
        /// Gets the live video control ready for use. The control is disposed after some time if not in use.
        /// </summary>
        public static RenderlessGxVideoLive GetLiveVideoControl(bool forceCreation)
        {
            lock (StaticSyncRoot)
            {
                // The earliest-released pooled control is reused unless forceCreation asks for a
                // fresh one; taking it off the disposal list stops the timer from aging it.
                if (AvailableLiveControls.Count > 0 && !forceCreation)
                {
                    var control = AvailableLiveControls[0];
                    AvailableLiveControls.Remove(control);
                    ToCheckForDisposalLive.Remove(control);
                    return control;
                }
                // New live controls get Direct3D rendering, while new playback controls below keep
                // their default mode.
                return new RenderlessGxVideoLive { RenderingMode = GxRenderingMode.Direct3D };
            }
        }
        /// <summary>
        /// Gets the playback video control ready for use. The control is disposed after some time if not in use.
        /// </summary>
        public static RenderlessGxVideoPlayback GetPlaybackVideoControl(bool forceCreation)
        {
            lock (StaticSyncRoot)
            {
                if (AvailablePlaybackControls.Count > 0 && !forceCreation)
                {
                    var control = AvailablePlaybackControls[0];
                    AvailablePlaybackControls.Remove(control);
                    ToCheckForDisposalPlayback.Remove(control);
                    return control;
                }
                return new RenderlessGxVideoPlayback();
            }
        }

        public static void ReleaseLiveControl(RenderlessGxVideoLive control)
        {
            lock (StaticSyncRoot)
            {
                // With reuse turned off by either the configuration or ReuseLiveControls, a
                // released live control is disposed on the MessagePump thread and never pooled.
                if (OmnicastMediaExtensionConfiguration.Default.DoNotReuseLiveControls || !ReuseLiveControls)
                {
                    MessagePump.Instance.BeginInvoke(control.Dispose);
                }
                else
                {
                    // A control already in the pool is ignored, so releasing it twice neither
                    // duplicates the entry nor restarts its idle count.
                    if (ToCheckForDisposalLive.Contains(control) || AvailableLiveControls.Contains(control))
                    {
                        return;
                    }
                    ToCheckForDisposalLive.Add(control);
                    control.UnusedTimeInMinutes = 0;
                    AvailableLiveControls.Add(control);
                }
            }
        }

        public static void ReleasePlaybackControl(RenderlessGxVideoPlayback control)
        {
            lock (StaticSyncRoot)
            {
                // Playback controls are always pooled, since no setting disposes them on release.
                if (ToCheckForDisposalPlayback.Contains(control) || AvailablePlaybackControls.Contains(control))
                {
                    return;
                }
                ToCheckForDisposalPlayback.Add(control);
                control.UnusedTimeInMinutes = 0;
                AvailablePlaybackControls.Add(control);
            }
        }        
    }
}
