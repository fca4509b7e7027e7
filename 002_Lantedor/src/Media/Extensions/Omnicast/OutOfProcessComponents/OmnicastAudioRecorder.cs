/*
 * Sends audio to an Omnicast camera through a Gx audio encoder. All encoder and proxy work is
 * queued onto MessagePump, so the public methods return before that work runs. Logon happens
 * asynchronously. A start requested before logon is remembered in m_lastActionStart and replayed
 * when the proxy reports it has logged on. Stopping or disposing clears that pending request.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Extensions.Omnicast.ActiveX;
using Lantedor.ServiceModel.Publishing;
using System;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
    public class OmnicastAudioRecorder : LantedorService, IOmnicastAudioRecorder
    {
        #region fields

        private Lantedor.Omnicast.Sdk.GxAudioEncoder m_audioEncoder;
        private OmnicastUrlInformation m_omnicastUrlInfo;
        private GxProxyWrapper m_proxyWrapper;
        /// <summary>
        /// This is true only while a start was requested but could not run because the proxy was
        /// not yet logged on.
        /// </summary>
        private bool m_lastActionStart;

        #endregion
        /// <summary>
        /// The pending start is cleared at once, so a logon event handled before the queued
        /// teardown runs cannot restart sending.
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
        /// Any previous encoder and proxy are torn down before the URL is parsed again, so calling
        /// Initialize repeatedly replaces the connection. Failures are only logged. The method
        /// returns true even when setup later fails, because the work has only been queued when it
        /// returns.
        /// </summary>
        public bool Initialize(string audioOutUrl, string friendlyName)
        {
            MessagePump.Instance.SafeBeginInvoke(() =>
            {
                ServiceLogger.TraceInformation("Initialize>> friendlyName: {0}", friendlyName);
                DisposeAudioEncoder(m_audioEncoder, m_proxyWrapper);
                m_audioEncoder = null;
                ReleaseProxy(m_proxyWrapper);
                m_proxyWrapper = null;

                try
                {
                    m_omnicastUrlInfo = OmnicastUrlInformation.Parse(audioOutUrl);
                    // The proxy is requested with this instance as its owner. ReleaseProxy later
                    // releases it with the same owner.
                    m_proxyWrapper = GxControlsSupplier.Instance.GetProxy(m_omnicastUrlInfo.Version, m_omnicastUrlInfo.Directory, m_omnicastUrlInfo.Username, m_omnicastUrlInfo.Password, System.Net.NetworkInformation.PhysicalAddress.None, this);
                    m_proxyWrapper.ProxyLoggedOn += OnProxyLoggedOn;
                    // The encoder comes from the SDK that matches the version parsed from the URL.
                    // It is then bound to the proxy.
                    m_audioEncoder = GxControlsSupplier.Instance.GetSdkByVersion(m_omnicastUrlInfo.Version).CreateObject<Lantedor.Omnicast.Sdk.GxAudioEncoder>();
                    m_audioEncoder.CreateInstance(m_proxyWrapper.Proxy);

                    if (!m_proxyWrapper.IsLoggedOn)
                    {
                        m_proxyWrapper.LogOnAsynch();
                    }

                }
                catch (Exception ex)
                {
                    ServiceLogger.TraceError(ex, "Could not instantiate the audio encoder");
                }
            });
            return true;
        }

        /// <summary>
        /// StartRecording queues the request again and checks the logon state once more.
        /// </summary>
        private void OnProxyLoggedOn(object sender, EventArgs e)
        {
            if (m_lastActionStart)
            {
                StartRecording();
            }
        }

        public void StartRecording()
        {
            MessagePump.Instance.BeginInvoke(() =>
            {
                // If Initialize failed and left no encoder, starting does nothing and no pending
                // start is recorded.
                if (m_audioEncoder != null)
                {

                    if (!m_proxyWrapper.IsLoggedOn)
                    {
                        m_lastActionStart = true;
                        return;
                    }

                    try
                    {
                        m_audioEncoder.StartSendingAudio(m_omnicastUrlInfo.CameraGuid);
                    }
                    catch (Exception ex)
                    {
                        ServiceLogger.TraceError(ex, "An error occured while trying to start sending audio with the omnicast audio recorder.");
                    }
                }
            });
        }

        public void StopRecording()
        {
            MessagePump.Instance.BeginInvoke(() =>
            {
                // Clearing the flag stops a later logon from starting audio that was already
                // cancelled.
                m_lastActionStart = false;
                if (m_audioEncoder != null)
                {
                    try
                    {
                        m_audioEncoder.StopSendingAudio();
                    }
                    catch (Exception ex)
                    {
                        ServiceLogger.TraceError(ex, "An error occured while trying to start sending audio with the omnicast audio recorder.");
                    }
                }
            });
        }

        /// <summary>
        /// The encoder and proxy arrive as arguments and are captured by the queued action. The
        /// caller can therefore null its fields straight away, and the teardown still acts on the
        /// old objects.
        /// </summary>
        private static void DisposeAudioEncoder(Lantedor.Omnicast.Sdk.GxAudioEncoder encoderToDispose, GxProxyWrapper proxyWrapper)
        {
            if (encoderToDispose == null)
            {
                return;
            }
            MessagePump.Instance.BeginInvoke(() =>
            {
                encoderToDispose.DisconnectAllDecoder();
                encoderToDispose.Destroy(proxyWrapper.Proxy);
            });
        }

        private void ReleaseProxy(GxProxyWrapper proxyWrapper)
        {
            if (proxyWrapper == null)
            {
                return;
            }

            // Unsubscribing before the release keeps a released proxy from calling OnProxyLoggedOn
            // on this instance.
            MessagePump.Instance.BeginInvoke(() =>
            {
                proxyWrapper.ProxyLoggedOn -= OnProxyLoggedOn;
                proxyWrapper.Release(this);
            });
        }
    }
}
