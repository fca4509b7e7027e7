/*
 * Exposes an Omnicast audio encoder as a service that sends audio to the camera named in a URL.
 * Each public method queues its work on MessagePump.Instance through SafeBeginInvoke and returns
 * without waiting. Initialize parses the URL, gets a proxy wrapper from GxControlsSupplier and
 * creates the encoder on that proxy. A start requested before the proxy has logged on is
 * remembered in m_lastActionStart and replayed by OnProxyLoggedOn. Reinitialising and disposing
 * both destroy the encoder before releasing its proxy.
 */
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.MediaExtensions.Omnicast.ActiveX;
using Lantedor.Omnicast.Sdk;
using Lantedor.ServiceModel.Publishing;
using GxAudioEncoder = Lantedor.Omnicast.Sdk.GxAudioEncoder;

namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    /// <summary>
    /// Handles audio recording (Speaking)
    /// </summary>
    public class OmnicastAudioRecorder : LantedorService, IOmnicastAudioRecorder
    {
        private GxAudioEncoder m_audioEncoder;
        private OmnicastUrlInformation m_omnicastUrlInfo;
        private GxProxyWrapper m_proxyWrapper;
        /// <summary>
        /// Set when a start was asked for before logon; cleared only by StopRecording and
        /// OnDispose, not after a successful start.
        /// </summary>
        private bool m_lastActionStart;

        /// <summary>
        /// The pending-start flag is cleared at once so a later logon event cannot restart sending.
        /// The current encoder and proxy are passed as arguments before the fields are nulled, so
        /// the work the helpers queue again still acts on those objects.
        /// </summary>
        protected override void OnDispose()
        {
            m_lastActionStart = false;
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                DisposeAudioEncoder(m_audioEncoder, m_proxyWrapper);
                m_audioEncoder = null;
                ReleaseProxy(m_proxyWrapper);
                m_proxyWrapper = null;
            });
        }

        /// <summary>
        /// Initializes the omnicast audio recorder. 
        /// </summary>
        /// <param name="audioOutUrl">Url to GA server</param>
        /// <returns>Whether initialization was successful</returns>
        public bool Initialize(string audioOutUrl, string friendlyName)
        {
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                ServiceLogger.TraceInformation("Initialize>> friendlyName: {0}", friendlyName);

                // Calling Initialize again replaces the old objects; the old proxy is passed in so
                // the old encoder is destroyed against the proxy it was created on.
                DisposeAudioEncoder(m_audioEncoder, m_proxyWrapper);
                m_audioEncoder = null;

                ReleaseProxy(m_proxyWrapper);
                m_proxyWrapper = null;

                try
                {
                    m_omnicastUrlInfo = OmnicastUrlInformation.Parse(audioOutUrl);

                    // The recorder passes itself as owner, matched by Release(this) in
                    // ReleaseProxy.
                    m_proxyWrapper = GxControlsSupplier.Instance.GetProxy(
                        m_omnicastUrlInfo.Version,
                        m_omnicastUrlInfo.Directory,
                        m_omnicastUrlInfo.Username,
                        m_omnicastUrlInfo.Password,
                        System.Net.NetworkInformation.PhysicalAddress.None,
                        this);

                    // Subscribed before LogOnAsynch so the handler is in place before the
                    // asynchronous logon can complete.
                    m_proxyWrapper.ProxyLoggedOn += OnProxyLoggedOn;

                    m_audioEncoder = GxControlsSupplier.Instance.GetSdkByVersion(m_omnicastUrlInfo.Version).CreateObject<GxAudioEncoder>();
                    m_audioEncoder.CreateInstance(m_proxyWrapper.Proxy);

                    // If an exception is thrown after GetProxy, the fields may be left partly set,
                    // and the error is only logged.
                    if (m_proxyWrapper.IsLoggedOn == false)
                    {
                        m_proxyWrapper.LogOnAsynch();
                    }
                }
                catch (Exception ex)
                {
                    ServiceLogger.TraceError(ex, "Could not instantiate the audio encoder");
                }
            });
            // Always true because the work is only queued; any failure shows up only in the log.
            return true;
        }

        /// <summary>
        /// Function called when the proxy we use to get the audio encoder is logged on
        /// </summary>
        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            // Since the flag stays true after a successful start, each later logon event starts
            // sending again until StopRecording clears it.
            if (m_lastActionStart)
            {
                StartRecording();
            }
        }

        /// <summary>
        /// Start sending audio to GA
        /// </summary>
        public void StartRecording()
        {
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                if (m_audioEncoder != null)
                {
                    // Until logon, the request is only remembered; OnProxyLoggedOn calls
                    // StartRecording again once the proxy is logged on.
                    if (m_proxyWrapper.IsLoggedOn == false)
                    {
                        m_lastActionStart = true;
                        return;
                    }
                    try
                    {
                        m_audioEncoder.StartSendingAudio(m_omnicastUrlInfo.CameraGuid);
                    }
                    catch (Exception e)
                    {
                        ServiceLogger.TraceError(e, "An error occurred while trying to start sending audio with the omnicast audio recorder.");
                    }
                }
            });
        }

        /// <summary>
        /// Stop sending audio to GA
        /// </summary>
        public void StopRecording()
        {
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                m_lastActionStart = false;
                if (m_audioEncoder != null)
                {
                    try
                    {
                        m_audioEncoder.StopSendingAudio();
                    }
                    catch (Exception e)
                    {
                        ServiceLogger.TraceError(e, "An error occurred while trying to start sending audio with the omnicast audio recorder.");
                    }
                }
            });
        }

        /// <summary>
        /// Disposes the audio encoder
        /// </summary>
        /// <param name="encoderToDispose">Audio encoder object</param>
        /// <param name="proxyWrapper">Proxy</param>
        private static void DisposeAudioEncoder(GxAudioEncoder encoderToDispose, GxProxyWrapper proxyWrapper)
        {
            // A null encoder, as before the first successful Initialize, makes this a no-op.
            if (encoderToDispose == null)
                return;
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                // Stop all resources with this particular encoder
                encoderToDispose.DisconnectAllDecoder();

                // Destroyed against the proxy it was created on, which the caller passes in rather
                // than reading the field.
                encoderToDispose.Destroy(proxyWrapper.Proxy);
            });
        }

        /// <summary>
        /// Releases the proxy
        /// </summary>
        private void ReleaseProxy(GxProxyWrapper proxyWrapper)
        {
            // Unhooking before Release stops the released wrapper from calling this recorder's
            // OnProxyLoggedOn.
            if (proxyWrapper == null)
                return;
        
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                proxyWrapper.ProxyLoggedOn -= OnProxyLoggedOn;
                proxyWrapper.Release(this);
            });
        }
    }
}
