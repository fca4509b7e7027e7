using System;

namespace Lantedor.Sdk.Media.Bridge
{
    /// <summary>
    /// Syncronizes multiple media players
    /// </summary>
    public class MediaPlayerSynchronizer : IDisposable 
    {
        /// <summary>
        /// Set by the first Dispose call, so later Dispose calls and the finalizer return without
        /// touching the inner object again.
        /// </summary>
        private bool m_disposed;

        /// <summary>
            /// Gets the internal instance of the underlying object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.MediaPlayerSynchronizer MediaPlayerSynchronizerInstance { get; protected set; }

        /// <summary>
        /// Current coherent timestamp
        /// </summary>
        public DateTime CurrentSynchronizationTime 
        {
            get 
            {
                try
                {
                    // Every member forwards to the inner synchronizer. After Dispose that
                    // reference is null, so reads and calls then fail with NullReferenceException
                    // rather than the bridge exception.
                    return MediaPlayerSynchronizerInstance.CurrentSynchronizationTime;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    // Only the inner SDK exception is converted to the bridge type, with the
                    // original passed to its constructor. Any other exception type passes through
                    // unchanged. The same pattern repeats in every member below.
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the synchronizer object supports frame by frame mode . Frame by frame is the ability to go one frame at a time from the present frame backwards or forwards on the time line.
        /// </summary>
        public Boolean IsFrameByFrameSupported
        {
            get 
            {
                try
                {
                    return MediaPlayerSynchronizerInstance.IsFrameByFrameSupported;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets wether or not we are looping.
        /// </summary>
        public Boolean IsLooping
        {
            get 
            {
                try
                {
                    return MediaPlayerSynchronizerInstance.IsLooping;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the player is playing live video.
        /// </summary>
        public Boolean IsPlayingLive
        {
            get 
            {
                try
                {
                    return MediaPlayerSynchronizerInstance.IsPlayingLive;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the player supports smooth reverse playback.
        /// </summary>
        public Boolean IsSmoothReverseSupported
        {
            get 
            {
                try
                {
                    return MediaPlayerSynchronizerInstance.IsSmoothReverseSupported;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

         /// <summary>
        /// Gets a value indicating whether the synchonization mecanism is active.
        /// </summary>
        public bool IsSynchronizationActive 
        {
            get 
            {
                try
                {
                    return MediaPlayerSynchronizerInstance.IsSynchronizationActive;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the play speed.
        /// </summary>
        public Lantedor.Sdk.Media.Bridge.PlaySpeed PlaySpeed
        {
            get
            {
                try
                {
                    // The inner speed is converted to the bridge type on each read, and the setter
                    // converts back on each write, so this wrapper never keeps its own copy of the
                    // speed.
                    return MediaPlayerSynchronizerInstance.PlaySpeed.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    MediaPlayerSynchronizerInstance.PlaySpeed = value.ToInternal();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the internal synchronization state.
        /// </summary>
        public Lantedor.Sdk.Media.Bridge.MediaPlayerSynchronizerState State 
        {
            get 
            {
                try
                {
                    // The state is converted to the bridge enumeration on every read; the wrapper
                    // holds no copy of it.
                    return MediaPlayerSynchronizerInstance.State.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Wraps an existing inner synchronizer and takes ownership of it: disposing this wrapper
        /// disposes the instance passed here.
        /// </summary>
        internal MediaPlayerSynchronizer(Lantedor.Sdk.Media.MediaPlayerSynchronizer instance)
        {
            MediaPlayerSynchronizerInstance = instance;
        }

        /// <summary>
        /// Creates a fresh inner synchronizer owned by this wrapper.
        /// </summary>
        public MediaPlayerSynchronizer():
            this(new Lantedor.Sdk.Media.MediaPlayerSynchronizer())
        {
        }

        /// <summary>
        /// Indicates whether the given mediaPlayer is synch by the sychronizer.
        /// </summary>
        /// <param name="mediaPlayer">The media player to check for.</param>
        /// <returns>true if the media player passed in parameter is actually sync by this instance, false otherwise.</returns>
        public Boolean IsSynchingMediaPlayer(MediaPlayer mediaPlayer)
        {
            try
            {
                // The bridge player is converted to its inner counterpart first, so the lookup
                // happens on the inner side.
                var _i_ = MediaPlayerSynchronizerInstance.IsSynchingMediaPlayer(mediaPlayer.ToInternal());
                // Both branches give the inner call's value, so the result is that value
                // unchanged.
                return Equals(_i_, false)? false : _i_;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Pause all the media players.
        /// </summary>
        public void Pause()
        {
            try
            {
                MediaPlayerSynchronizerInstance.Pause();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Play the media players in Archive.
        /// </summary>
        /// <param name="seektime">The start time of the playback.</param>
        public void PlayArchive(DateTime seektime)
        {
            try
            {
                MediaPlayerSynchronizerInstance.PlayArchive(seektime);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Play the media players in Live.
        /// </summary>
        public void PlayLive()
        {
            try
            {
                MediaPlayerSynchronizerInstance.PlayLive();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Play the next frame of all media player registered for synchronization.
        /// </summary>
        public void PlayNextFrame()
        {
            try
            {
                MediaPlayerSynchronizerInstance.PlayNextFrame();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }


        /// <summary>
        /// Play the previous frame of all media player registered for synchronization.
        /// </summary>
        public void PlayPreviousFrame()
        {
            try
            {
                MediaPlayerSynchronizerInstance.PlayPreviousFrame();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Adds the media player passed in parameter to the list of media players being synchronized. All the operations applied on the instance of MediaPlayerSynchronizer will also be applied to this media player (namely: seek, play speed).
        /// </summary>
        /// <param name="mediaPlayer">The media player to register.</param>
        /// <returns>true if the media player passed in parameter was not already registered for this synchronizer, false otherwise.</returns>
        public Boolean RegisterMediaPlayer(MediaPlayer mediaPlayer)
        {
            try
            {
                // The player is converted to its inner counterpart before registration, and the
                // inner result is returned as it is.
                var _i_ = MediaPlayerSynchronizerInstance.RegisterMediaPlayer(mediaPlayer.ToInternal());
                return Equals(_i_, false)? false : _i_;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Resume the media players.
        /// </summary>
        public void ResumePlaying()
        {
            try
            {
                MediaPlayerSynchronizerInstance.ResumePlaying();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }
        
        /// <summary>
        /// Rewind the media players.
        /// </summary>
        public void Rewind()
        {
            try
            {
                MediaPlayerSynchronizerInstance.Rewind();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Jumps to the specified time.
        /// </summary>
        /// <param name="seekStartTime">The start time to jump to.</param>
        public void Seek(DateTime seekStartTime)
        {
            try
            {
                MediaPlayerSynchronizerInstance.Seek(seekStartTime);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }


        /// <summary>
        /// Sets the timeline range.
        /// </summary>
        /// <param name="begin">Indicates the begin time of the timeline.</param>
        /// <param name="end">Indicates the end time of the timeline.</param>
        public void SetTimeLineRange(DateTime begin, DateTime end)
        {
            try
            {
                MediaPlayerSynchronizerInstance.SetTimeLineRange(begin, end);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Tries to get the current loop range.
        /// </summary>
        /// <param name="start">The start time of the loop.</param>
        /// <param name="end">The end time of the loop.</param>
        /// <returns>true if the loop range is set, false otherwise.</returns>
        public Boolean TryGetLoopRange(out DateTime start, out DateTime end)
        {
            try
            {
                // The out values are written directly by the inner call. When it returns false
                // they hold whatever that call assigned.
                var _i_ = MediaPlayerSynchronizerInstance.TryGetLoopRange(out start, out end);
                return Equals(_i_, false)? false : _i_;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Removes the given media player from the media players the synchronizer object has in its collection. After executing this method, commands applied to this synchronizer object will not affect the time line of the media player.
        /// </summary>
        /// <param name="mediaPlayer">The media player to unregister.</param>
        /// <returns>true if the media player passed in parameter is currently registered for this synchronizer, false otherwise.</returns>
        public Boolean UnregisterMediaPlayer(MediaPlayer mediaPlayer)
        {
            try
            {
                // The player is converted to its inner counterpart before removal, as for
                // registration.
                var _i_ = MediaPlayerSynchronizerInstance.UnregisterMediaPlayer(mediaPlayer.ToInternal());
                return Equals(_i_, false)? false : _i_;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        #region Dispose

        /// <remarks>Releases the managed objects if not already released.</remarks>
        ~MediaPlayerSynchronizer()
        {
            // Finalizer path: only the reference is dropped, because other managed objects may
            // already have been finalized and must not be disposed from here.
            Dispose(false);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything the finalizer would, so finalization
            // is suppressed.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (m_disposed)
                return;

            // Only an explicit Dispose call disposes the inner synchronizer. This step assumes the
            // constructor was given a non-null instance.
            if (disposing)
                MediaPlayerSynchronizerInstance.Dispose();
            // Cleared on both paths so the wrapper no longer references the inner object; any
            // later member access then fails.
            MediaPlayerSynchronizerInstance = null;

            // Set last, so if the inner Dispose throws, the flag stays false and a later Dispose
            // call tries again.
            m_disposed = true;
        }

        #endregion Dispose
    }
}
