/*
 * Exposes a motion detection extension to internal callers. Configuration and the on/off state are
 * read and written straight through to the extension, with conversion between the SDK and internal
 * configuration types. Motion events are moved onto the base EventDispatcher and then re-raised
 * with internal arguments and this engine as sender.
 */
namespace Lantedor.Sdk.Media.Extension.Engines
{
    using Lantedor.Sdk.Media.Extension.Video;
    using System;

    internal sealed class ExtensionVideoMotionDetectionEngine : ExtensionVideoEngineBase<IMotionDetectionExtension>
    {
        /// <summary>
        /// Returns null when no extension is set. In that case the setter does nothing, so a value
        /// assigned then is lost.
        /// </summary>
        public Lantedor.Codec.MotionDetectionConfiguration Configuration
        {
            get
            {
                if (base.Extension != null)
                {
                    return base.Extension.Configuration.ToInternal();
                }
                return null;
            }
            set
            {
                if (base.Extension != null)
                {
                    base.Extension.Configuration = new Lantedor.Sdk.Media.Video.MotionDetectionConfiguration(value);
                }
            }
        }

        /// <summary>
        /// Reads false when there is no extension. Setting true calls TurnOn and setting false
        /// calls TurnOff on every assignment, whatever the current state, and later reads report
        /// whatever the extension says.
        /// </summary>
        public bool IsMotionDetectionEnabled
        {
            get
            {
                return ((base.Extension != null) && base.Extension.IsMotionDetectionEnabled);
            }
            set
            {
                if (base.Extension != null)
                {
                    if (value)
                    {
                        base.Extension.TurnOn();
                    }
                    else
                    {
                        base.Extension.TurnOff();
                    }
                }
            }
        }

        public event EventHandler<Lantedor.Media.Video.MotionMapEventArgs> MotionDetected;

        public ExtensionVideoMotionDetectionEngine(IMotionDetectionExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet) : base(extension, session, capabilitySet)
        {
        }

        /// <summary>
        /// Unlike the metadata engine, this subscribes without any capability check.
        /// </summary>
        public override void AttachExtension()
        {
            base.Extension.MotionDetected += new EventHandler<Lantedor.Sdk.Media.Video.MotionMapEventArgs>(this.OnMotionDetected);
            base.AttachExtension();
        }

        public override void DetachExtension()
        {
            base.Extension.MotionDetected -= new EventHandler<Lantedor.Sdk.Media.Video.MotionMapEventArgs>(this.OnMotionDetected);
            base.DetachExtension();
        }

        protected override void OnDispose()
        {
        }

        private void OnMotionDetected(object sender, Lantedor.Sdk.Media.Video.MotionMapEventArgs e)
        {
            // Reposts itself to the dispatcher thread when called from another thread, so
            // subscribers to MotionDetected run only on that thread.
            if (!base.EventDispatcher.CheckAccess())
            {
                base.EventDispatcher.BeginInvoke(new Action(() => this.OnMotionDetected(sender, e)), new object[0]);
            }
            else
            {
                EventHandler<Lantedor.Media.Video.MotionMapEventArgs> handler = this.MotionDetected;
                if (handler != null)
                {
                    handler(this, e.ToInternal());
                }
            }
        }
    }
}
