/*
 * Drives audio recording through a recorder obtained from ExternalOmnicastControlsFactory, and
 * keeps the output URL and friendly name so the recorder can be rebuilt. Initialize gets a
 * recorder and its service id, and CleanAudioRecorder releases them. When the factory reports the
 * current service domain lost, OnServiceLost rebuilds the recorder and restarts recording if it
 * was running. StartRecording retries once on a missing service domain, and StopRecording drops
 * the recorder in that case.
 */
using Lantedor.Media;
using Lantedor.Media.Audio;
using Lantedor.Media.Engines.AudioRecorder;
using Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents;
using Lantedor.ServiceModel;
using System;
using System.Threading.Tasks;

namespace Lantedor.Media.Extensions.Omnicast.Engine
{
    internal class OmnicastAudioRecorderEngine : IAudioRecorderEngine
    {
        #region Private members
        string m_audioOutUrl;
        IOmnicastAudioRecorder m_audioRecorder;
        string m_currentServiceId;
        string m_friendlyName;

        private bool m_isDisposed;
        private bool m_isRecording;
        #endregion

        #region Properties
        public MediaContext m_context { get; set; }

        public IAudioSource Source => default;
        #endregion

        #region Events
        /// <summary>
        /// Event triggered when an UnhandledException occurs
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException;
        #endregion
        #region Public methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!m_isDisposed)
            {
                if (disposing)
                {
                    CleanAudioRecorder();
                }

                m_isDisposed = true;
            }
        }

        private void OnServiceLost(object sender, EventArgs e)
        {
            // Both values are read before cleanup, because CleanAudioRecorder clears m_isRecording
            // and nulls the recorder.
            bool wasRecording = m_isRecording;
            bool wasInit = m_audioRecorder != null;
            CleanAudioRecorder();

            if (wasInit)
            {
                // Rebuilds with the saved URL and name; the factory is passed as null because
                // Initialize rejects any other value.
                Initialize(m_audioOutUrl, m_friendlyName, null);
                if (wasRecording)
                {
                    StartRecording();
                }
            }
        }

        #endregion

        #region Methods
        public bool Initialize(string audioOutUrl, int? packetsSizeToSend, string friendlyName, IAudioSourceFactory audioSourceFactory)
        {
            // The packet size is not used by this engine.
            return Initialize(audioOutUrl, friendlyName, audioSourceFactory);
        }
        public bool Initialize(string audioOutUrl, string friendlyName, IAudioSourceFactory audioSourceFactory)
        {
            if (audioSourceFactory != null)
                throw new NotSupportedException("OmnicastAudioRecorderEngine does not support audioSourceFactory");

            // Saved so OnServiceLost and StartRecording can rebuild the recorder later.
            m_audioOutUrl = audioOutUrl;
            m_friendlyName = friendlyName;
            // Releases any previous recorder's service before a new one is requested.
            CleanAudioRecorder();
            ExternalOmnicastControlsFactory.CurrentServiceDomainLost += OnServiceLost;
            // The service id returned here is what CleanAudioRecorder later hands to
            // ReleaseService.
            m_audioRecorder = ExternalOmnicastControlsFactory.GetAudioRecorder(out m_currentServiceId);

            return m_audioRecorder.Initialize(audioOutUrl, friendlyName);
        }

        public Task<bool> StartRecording()
        {
            m_isRecording = true;

            // Rebuilds a recorder that was dropped after a failure or never created.
            if (m_audioRecorder == null)
            {
                Initialize(m_audioOutUrl, m_friendlyName, null);
            }

            try
            {
                m_audioRecorder.StartRecording();
            }
            catch (ServiceDomainNotFoundException)
            {
                // If the service domain cannot be found, the recorder is rebuilt and started once
                // more; a failed rebuild skips the second start.
                if (Initialize(m_audioOutUrl, m_friendlyName, null))
                {
                    m_audioRecorder.StartRecording();
                }
            }
            // Set again because Initialize runs CleanAudioRecorder, which resets the flag to
            // false.
            m_isRecording = true;
            return Task.FromResult(true);
        }

        public void StopRecording()
        {
            // Cleared first so a service loss after stopping does not restart recording.
            m_isRecording = false;

            if (m_audioRecorder == null)
            {
                return;
            }

            try
            {
                m_audioRecorder.StopRecording();
            }
            catch (ServiceDomainNotFoundException)
            {
                // Drops the recorder so the next StartRecording rebuilds it.
                CleanAudioRecorder();
            }
        }

        private void CleanAudioRecorder()
        {
            // The flag is cleared even when no recorder exists; unsubscribing and releasing happen
            // only when a recorder is held.
            m_isRecording = false;
            if (m_audioRecorder != null)
            {
                ExternalOmnicastControlsFactory.CurrentServiceDomainLost -= OnServiceLost;
                ExternalOmnicastControlsFactory.ReleaseService(m_currentServiceId);
                m_audioRecorder = null;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Throw a new unhandled exception event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        private void InvokeUnhandledException(UnhandledExceptionEventArgs e)
        {
            var handler = UnhandledException;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }
}
