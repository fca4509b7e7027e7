/*
 * Adapts an audio player extension to IAudioPlayerEngine. PlayLive and Stop are forwarded to the
 * extension, and the extension's Start and Stop events update IsPlaying and are raised again as
 * Started and Stopped. When an event dispatcher is set, events arriving on another thread are
 * first posted to the dispatcher's thread. Subscription happens in the constructor and is undone
 * by DetachExtension.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Media;
using Lantedor.Media.Engines.Player;
using Lantedor.Sdk.Media.Extension.Audio;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    using PlayerState = Lantedor.Media.Enums.PlayerState;

    /// <summary>
    /// Audio player engine over an audio player extension. The factory returns it without InitializeEngine, so
    /// it attaches to the extension when it is created.
    /// </summary>
    internal sealed class ExtensionAudioPlayerEngine : ExtensionEngineBase<IAudioPlayerExtension>, IAudioPlayerEngine
    {
        public event EventHandler Started;

        public event EventHandler Stopped;

        /// <summary>
        /// Changes only when the extension raises its events, not when PlayLive or Stop is called;
        /// State derives from it.
        /// </summary>
        public bool IsPlaying { get; private set; }

        public PlayerState State
        {
            get { return IsPlaying ? PlayerState.Started : PlayerState.Stopped; }
        }

        public ExtensionAudioPlayerEngine(IAudioPlayerExtension extension, ExtensionSession session)
            : base(extension, session)
        {
            // Subscribing here means a further AttachExtension call would subscribe again, and
            // each handler would then run twice per event.
            AttachExtension();
        }

        public override void AttachExtension()
        {
            Extension.Start += OnAudioStarted;
            Extension.Stop += OnAudioStopped;
        }

        public override void DetachExtension()
        {
            Extension.Start -= OnAudioStarted;
            Extension.Stop -= OnAudioStopped;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>Nothing to set up: the engine attached to its extension when it was created.</summary>
        public Task InitializeAsync(IMediaPlayerConfiguration configuration)
        {
            // Returns a completed task, so awaiting callers continue at once.
            return Task.FromResult(0);
        }

        public void PlayLive()
        {
            // With no extension, PlayLive does nothing and raises no event.
            if (Extension != null)
            {
                Extension.StartPlayingAudio();
            }
        }

        public void Stop()
        {
            if (Extension != null)
            {
                Extension.StopPlayingAudio();
            }
        }

        private void OnAudioStarted(object sender, EventArgs e)
        {
            // The handler posts itself to the dispatcher and runs again there, where CheckAccess
            // succeeds. IsPlaying and Started therefore change only on that thread. Without a
            // dispatcher, it runs on the extension's thread.
            if (EventDispatcher != null && !EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnAudioStarted(sender, e)));
                return;
            }

            IsPlaying = true;
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if a subscriber leaves meanwhile.
            var handler = Started;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnAudioStopped(object sender, EventArgs e)
        {
            if (EventDispatcher != null && !EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnAudioStopped(sender, e)));
                return;
            }

            IsPlaying = false;
            var handler = Stopped;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
