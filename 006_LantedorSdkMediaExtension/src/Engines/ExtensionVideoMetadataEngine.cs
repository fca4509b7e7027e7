/*
 * Bridges a video metadata extension to the SDK's internal media types. AttachExtension subscribes
 * to each extension event whose capability the capability set grants, and DetachExtension removes
 * the same handlers under the same checks. When an extension event arrives on a thread other than
 * the dispatcher's, its handler reposts itself onto the base EventDispatcher. On the dispatcher it
 * stores the new value in the matching read-only property and re-raises the event with the
 * internal argument type, with this engine as sender. The properties are written only on the
 * dispatcher thread, and each holds the last value reported, or its default until the first event.
 */
namespace Lantedor.Sdk.Media.Extension.Engines
{
    using Lantedor.Sdk;
    using Lantedor.Sdk.Media.Extension.Video;
    using System;
    using System.Net;

    internal sealed class ExtensionVideoMetadataEngine : ExtensionVideoEngineBase<IVideoMetadataExtension>
    {
        /// <summary>
        /// Each event below is raised on the dispatcher thread after its matching property has been
        /// updated, so a subscriber can read the new value from the property as well as from the
        /// arguments.
        /// </summary>
        public event EventHandler<Lantedor.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed;

        public event EventHandler<Lantedor.Media.Video.BitRateRefreshedEventArgs> BitRateRefreshed;

        public event EventHandler<Lantedor.Media.Video.EncodingTypeChangedEventArgs> EncodingTypeChanged;

        public event EventHandler<Lantedor.Media.Video.FrameRateRefreshedEventArgs> FrameRateRefreshed;

        public event EventHandler<Lantedor.Media.Video.IpSourceRefreshedEventArgs> IpSourceRefreshed;

        /// <summary>
        /// Uses the same argument type as IpSourceRefreshed; subscribers tell unicast and multicast
        /// updates apart only by which event fires.
        /// </summary>
        public event EventHandler<Lantedor.Media.Video.IpSourceRefreshedEventArgs> MulticastIpSourceRefreshed;

        public event EventHandler<Lantedor.Media.Video.RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed;

        public event EventHandler<Lantedor.Media.Video.StartedSinceRefreshedEventArgs> StartedSinceRefreshed;

        public TimeSpan AverageKeyFrameInterval { get; private set; }

        public double BitRate { get; private set; }

        public Lantedor.Codec.EncodingType EncodingType { get; private set; }

        public double FrameRate { get; private set; }

        /// <summary>
        /// Null until the extension first reports a source, and stays null if the IpSource
        /// capability is not granted.
        /// </summary>
        public IPEndPoint IpSource { get; private set; }

        public IPEndPoint MulticastIpSource { get; private set; }

        public uint PacketsLost { get; private set; }

        /// <summary>
        /// Stored even when the extension reports DateTime.MinValue, although StartedSinceRefreshed
        /// is not raised in that case.
        /// </summary>
        public DateTime StartedSince { get; private set; }

        /// <summary>
        /// Only passes its arguments to the base; no extension events are hooked until
        /// AttachExtension is called.
        /// </summary>
        public ExtensionVideoMetadataEngine(IVideoMetadataExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet) : base(extension, session, capabilitySet)
        {
        }

        /// <summary>
        /// Subscribes only to events whose capability Can grants, so an extension lacking a
        /// capability never updates the matching property or raises the matching event. The base
        /// attachment runs after all these subscriptions are in place.
        /// </summary>
        public override void AttachExtension()
        {
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.AverageKeyFrameInterval))
            {
                base.Extension.AverageKeyFrameIntervalRefreshed += new EventHandler<Lantedor.Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs>(this.OnAverageKeyFrameIntervalRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.BitRate))
            {
                base.Extension.BitRateRefreshed += new EventHandler<BitRateRefreshedEventArgs>(this.OnBitRateRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.EncodingType))
            {
                base.Extension.EncodingTypeChanged += new EventHandler<Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs>(this.OnEncodingTypeChanged);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.FrameRate))
            {
                base.Extension.FrameRateRefreshed += new EventHandler<FrameRateRefreshedEventArgs>(this.OnFrameRateRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.IpSource))
            {
                base.Extension.IpSourceRefreshed += new EventHandler<IpSourceRefreshedEventArgs>(this.OnIpSourceRefreshed);
            }
            // The multicast subscription is gated by the same IpSource capability as the unicast
            // one; no separate multicast capability is checked.
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.IpSource))
            {
                base.Extension.MulticastIpSourceRefreshed += new EventHandler<IpSourceRefreshedEventArgs>(this.OnMulticastIpSourceRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.PacketsLost))
            {
                base.Extension.PacketsLostRefreshed += new EventHandler<RtpPacketsLostRefreshedEventArgs>(this.OnPacketsLostRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.StartedSince))
            {
                base.Extension.StartedSinceRefreshed += new EventHandler<StartedSinceRefreshedEventArgs>(this.OnStartedSinceRefreshed);
            }
            base.AttachExtension();
        }

        /// <summary>
        /// Mirrors AttachExtension check for check. Removing a freshly built delegate unhooks the
        /// one added earlier because delegates to the same method on the same instance compare
        /// equal.
        /// </summary>
        public override void DetachExtension()
        {
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.AverageKeyFrameInterval))
            {
                base.Extension.AverageKeyFrameIntervalRefreshed -= new EventHandler<Lantedor.Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs>(this.OnAverageKeyFrameIntervalRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.BitRate))
            {
                base.Extension.BitRateRefreshed -= new EventHandler<BitRateRefreshedEventArgs>(this.OnBitRateRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.EncodingType))
            {
                base.Extension.EncodingTypeChanged -= new EventHandler<Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs>(this.OnEncodingTypeChanged);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.FrameRate))
            {
                base.Extension.FrameRateRefreshed -= new EventHandler<FrameRateRefreshedEventArgs>(this.OnFrameRateRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.IpSource))
            {
                base.Extension.IpSourceRefreshed -= new EventHandler<IpSourceRefreshedEventArgs>(this.OnIpSourceRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.IpSource))
            {
                base.Extension.MulticastIpSourceRefreshed -= new EventHandler<IpSourceRefreshedEventArgs>(this.OnMulticastIpSourceRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.PacketsLost))
            {
                base.Extension.PacketsLostRefreshed -= new EventHandler<RtpPacketsLostRefreshedEventArgs>(this.OnPacketsLostRefreshed);
            }
            if (base.Can(Lantedor.Media.Video.VideoMetadataCapabilities.StartedSince))
            {
                base.Extension.StartedSinceRefreshed -= new EventHandler<StartedSinceRefreshedEventArgs>(this.OnStartedSinceRefreshed);
            }
            base.DetachExtension();
        }

        protected override void OnDispose()
        {
        }

        private void OnAverageKeyFrameIntervalRefreshed(object sender, Lantedor.Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs e)
        {
            // On any other thread the call reposts itself with the same sender and arguments and
            // returns at once; the reposted call then finds CheckAccess true and takes the else
            // branch. Every handler below follows this same pattern.
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnAverageKeyFrameIntervalRefreshed(sender, e)), new object[0]);
            }
            else
            {
                this.AverageKeyFrameInterval = e.AverageKeyFramesInterval;
                // The delegate is copied to a local before the null check, so a subscriber leaving
                // between the check and the call cannot leave a null delegate to invoke.
                EventHandler<Lantedor.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs> handler = this.AverageKeyFrameIntervalRefreshed;
                if (handler != null)
                {
                    handler(this, e.ToInternal());
                }
            }
        }

        private void OnBitRateRefreshed(object sender, BitRateRefreshedEventArgs e)
        {
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnBitRateRefreshed(sender, e)), new object[0]);
            }
            else
            {
                this.BitRate = e.BitRate;
                EventHandler<Lantedor.Media.Video.BitRateRefreshedEventArgs> handler = this.BitRateRefreshed;
                if (handler != null)
                {
                    // The outgoing argument is built from the property just stored, so both carry
                    // the same value: a refresh reporting 2048.0 leaves BitRate at 2048.0 and
                    // sends 2048.0 to subscribers.
                    handler(this, new Lantedor.Media.Video.BitRateRefreshedEventArgs(this.BitRate));
                }
            }
        }

        private void OnEncodingTypeChanged(object sender, Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs e)
        {
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnEncodingTypeChanged(sender, e)), new object[0]);
            }
            else
            {
                // The SDK enum value is mapped to the codec's internal enum before it is stored,
                // while the forwarded arguments are converted separately through ToInternal.
                this.EncodingType = EnumerationConverter<Lantedor.Codec.EncodingType>.ConvertToInternal(e.EncodingType);
                EventHandler<Lantedor.Media.Video.EncodingTypeChangedEventArgs> handler = this.EncodingTypeChanged;
                if (handler != null)
                {
                    handler(this, e.ToInternal());
                }
            }
        }

        private void OnFrameRateRefreshed(object sender, FrameRateRefreshedEventArgs e)
        {
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnFrameRateRefreshed(sender, e)), new object[0]);
            }
            else
            {
                this.FrameRate = e.FrameRate;
                EventHandler<Lantedor.Media.Video.FrameRateRefreshedEventArgs> handler = this.FrameRateRefreshed;
                if (handler != null)
                {
                    // Built from the incoming arguments rather than the property, which holds the
                    // same value at this point.
                    handler(this, new Lantedor.Media.Video.FrameRateRefreshedEventArgs(e.FrameRate));
                }
            }
        }

        private void OnIpSourceRefreshed(object sender, IpSourceRefreshedEventArgs e)
        {
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnIpSourceRefreshed(sender, e)), new object[0]);
            }
            else
            {
                this.IpSource = e.IpSource;
                EventHandler<Lantedor.Media.Video.IpSourceRefreshedEventArgs> handler = this.IpSourceRefreshed;
                if (handler != null)
                {
                    handler(this, new Lantedor.Media.Video.IpSourceRefreshedEventArgs(this.IpSource));
                }
            }
        }

        private void OnMulticastIpSourceRefreshed(object sender, IpSourceRefreshedEventArgs e)
        {
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnMulticastIpSourceRefreshed(sender, e)), new object[0]);
            }
            else
            {
                // Reads the same IpSource member of the arguments as the unicast handler; only the
                // property written and the event raised differ.
                this.MulticastIpSource = e.IpSource;
                EventHandler<Lantedor.Media.Video.IpSourceRefreshedEventArgs> handler = this.MulticastIpSourceRefreshed;
                if (handler != null)
                {
                    handler(this, new Lantedor.Media.Video.IpSourceRefreshedEventArgs(this.MulticastIpSource));
                }
            }
        }

        private void OnPacketsLostRefreshed(object sender, RtpPacketsLostRefreshedEventArgs e)
        {
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnPacketsLostRefreshed(sender, e)), new object[0]);
            }
            else
            {
                // Replaces the previous count with the reported one rather than adding to it.
                this.PacketsLost = e.RtpPacketsLost;
                EventHandler<Lantedor.Media.Video.RtpPacketsLostRefreshedEventArgs> handler = this.PacketsLostRefreshed;
                if (handler != null)
                {
                    handler(this, new Lantedor.Media.Video.RtpPacketsLostRefreshedEventArgs(this.PacketsLost));
                }
            }
        }

        private void OnStartedSinceRefreshed(object sender, StartedSinceRefreshedEventArgs e)
        {
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnStartedSinceRefreshed(sender, e)), new object[0]);
            }
            else
            {
                this.StartedSince = e.StartedSince;
                // DateTime.MinValue is treated as no start time. The property is still overwritten
                // with it, but no event is raised, so StartedSince reads MinValue while
                // subscribers still hold the last real start time they were sent.
                if (this.StartedSince != DateTime.MinValue)
                {
                    EventHandler<Lantedor.Media.Video.StartedSinceRefreshedEventArgs> handler = this.StartedSinceRefreshed;
                    if (handler != null)
                    {
                        handler(this, new Lantedor.Media.Video.StartedSinceRefreshedEventArgs(this.StartedSince));
                    }
                }
            }
        }
    }
}
