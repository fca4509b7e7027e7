/*
 * Exposes an inner-namespace audio recorder through a public bridge type. Each call forwards to
 * the wrapped instance in AudioRecorderInstance, and any inner SdkException is rethrown as the
 * bridge SdkException. The UnhandledException event is relayed lazily. The first subscriber hooks
 * OnUnhandledException onto the inner recorder's event, and all subscribers share one private
 * delegate field that is updated by compare-and-swap loops. Removing the last subscriber unhooks
 * the relay, and Dispose unhooks it as well before it releases the inner recorder.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge
{
    using IEngine = Lantedor.Sdk.Bridge.IEngine;

    public sealed class AudioRecorder
    {
        /// <summary>
        /// Wraps an existing inner recorder without creating one; the public parameterless
        /// constructor delegates here with a new inner instance.
        /// </summary>
        internal AudioRecorder(Lantedor.Sdk.Media.AudioRecorder instance)
        {
            AudioRecorderInstance = instance;
        }

        public event UnhandledExceptionEventHandler UnhandledException
        {
            add
            {
                // The inner event is hooked only while the private list is still empty, so the
                // first subscriber attaches OnUnhandledException once and later subscribers reuse
                // that single hook.
                if (m_unhandledExceptionEventHandler == null)
                {
                    AudioRecorderInstance.UnhandledException += OnUnhandledException;
                }
                UnhandledExceptionInternal += value;
            }

            remove
            {
                // Removal runs before the null check so the check sees the list without this
                // handler; once the last handler leaves, the hook on the inner recorder is
                // dropped.
                UnhandledExceptionInternal -= value;
                if (m_unhandledExceptionEventHandler == null)
                {
                    AudioRecorderInstance.UnhandledException -= OnUnhandledException;
                }
            }
        }

        protected internal Lantedor.Sdk.Media.AudioRecorder AudioRecorderInstance { get; protected set; }

        /// <summary>
        /// Combined list of outside subscribers; null means no outside handler is subscribed.
        /// </summary>
        private UnhandledExceptionEventHandler m_unhandledExceptionEventHandler;

        // Evenhandler to override to avoid conflict with inside/outside caller event.
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Internal Implementation of EventHandler.")]
        private event UnhandledExceptionEventHandler UnhandledExceptionInternal
        {
            add
            {
                // Lock-free add: read list A, combine it with the new handler into B, and store B
                // only if the field still holds A; if another thread swapped in C meanwhile,
                // CompareExchange returns C, which differs from A, so the loop retries starting
                // from C.
                var initialValue = m_unhandledExceptionEventHandler;
                UnhandledExceptionEventHandler result;
                do
                {
                    result = initialValue;
                    var combined = (UnhandledExceptionEventHandler)Delegate.Combine(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_unhandledExceptionEventHandler, combined, result);
                } while (initialValue != result);
            }
            remove
            {
                // Same compare-and-swap retry as the add accessor but with Delegate.Remove;
                // removing a handler that is not in the list leaves the list unchanged.
                var initialValue = m_unhandledExceptionEventHandler;

                UnhandledExceptionEventHandler result;
                do
                {
                    result = initialValue;
                    var combined = (UnhandledExceptionEventHandler)Delegate.Remove(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_unhandledExceptionEventHandler, combined, result);
                } while (initialValue != result);
            }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Copies the field to a local so a concurrent unsubscribe cannot set it to null
            // between the check and the invocation.
            var unhandledExceptionEventHandler = m_unhandledExceptionEventHandler;
            if (unhandledExceptionEventHandler != null)
            {
                // Subscribers receive this wrapper as sender instead of the inner recorder; any
                // other sender goes through TryConvertToBridge.
                if (object.ReferenceEquals(sender, AudioRecorderInstance))
                {
                    unhandledExceptionEventHandler(this, e);
                }
                else
                {
                    unhandledExceptionEventHandler(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
                }
            }
        }

        public AudioRecorder()
            : this(new Lantedor.Sdk.Media.AudioRecorder())
        {
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet)
        {
            try
            {
                // The bridge engine is converted with ToInternal before the call, and an inner
                // SdkException is rethrown as a bridge SdkException built from it.
                AudioRecorderInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, clientSubnet);
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid)
        {
            try
            {
                AudioRecorderInstance.Initialize(sdkEngine.ToInternal(), cameraGuid);
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public void StartRecording()
        {
            try
            {
                AudioRecorderInstance.StartRecording();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public void StopRecording()
        {
            try
            {
                AudioRecorderInstance.StopRecording();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="AudioRecorder"/> class.
        /// </summary>
        ~AudioRecorder()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Free all the allocated resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool m_disposed;
        /// <summary>
        /// Free all the allocated resources.
        /// </summary>
        /// <param name="disposing">It's safe to call dispose if this is true</param>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // Unhooks the relay on both the Dispose and the finalizer path, so the inner
                // recorder stops calling into this wrapper; the m_disposed guard makes any later
                // call a no-op.
                AudioRecorderInstance.UnhandledException -= OnUnhandledException;

                if (disposing)
                {
					// Dispose managed resources here.
                    AudioRecorderInstance.Dispose();
                }
                // Dispose native resources here.
                AudioRecorderInstance = null;
                m_disposed = true;
            }
        }

        #endregion

    }
}
