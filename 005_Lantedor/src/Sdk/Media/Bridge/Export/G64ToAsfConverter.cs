/*
 * Exposes an inner-namespace G64-to-ASF converter through a public bridge type. Every method
 * forwards to G64ToAsfConverterInstance and rethrows any inner SdkException as the bridge
 * SdkException. Two events are relayed lazily, each with its own private delegate field updated by
 * compare-and-swap. ConversionFinished converts its arguments with ToBridge, while ProgressChanged
 * passes its System.ComponentModel arguments through unchanged. A relay is hooked on the inner
 * converter when its first subscriber arrives and unhooked when its last one leaves. Dispose
 * unhooks both relays and, on the explicit path, disposes the inner converter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Bridge;
using Lantedor.Sdk.Media.Export;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge.Export
{
    public sealed class G64ToAsfConverter : IDisposable
    {
        /// <summary>
        /// Wraps an existing inner converter; the public parameterless constructor delegates here
        /// with a newly created one.
        /// </summary>
        internal G64ToAsfConverter(Lantedor.Sdk.Media.Export.G64ToAsfConverter instance)
        {
            G64ToAsfConverterInstance = instance;
        }

        public event EventHandler<ConversionFinishedEventArgs> ConversionFinished
        {
            add
            {
                // The hook on the inner ConversionFinished event is added only while this wrapper
                // has no subscriber, so OnConversionFinished is attached once.
                if (m_conversionFinishedEventHandler == null)
                {
                    G64ToAsfConverterInstance.ConversionFinished += OnConversionFinished;
                }
                ConversionFinishedInternal += value;
            }

            remove
            {
                // Removing first lets the null check detect that the last ConversionFinished
                // subscriber has left, and the inner hook is then dropped.
                ConversionFinishedInternal -= value;
                if (m_conversionFinishedEventHandler == null)
                {
                    G64ToAsfConverterInstance.ConversionFinished -= OnConversionFinished;
                }
            }
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged
        {
            add
            {
                // The ProgressChanged relay is hooked independently of ConversionFinished, keyed
                // on its own field being empty.
                if (m_progressChangedEventHandler == null)
                {
                    G64ToAsfConverterInstance.ProgressChanged += OnProgressChanged;
                }
                ProgressChangedInternal += value;
            }

            remove
            {
                // After the handler is removed, an empty ProgressChanged list detaches
                // OnProgressChanged from the inner converter.
                ProgressChangedInternal -= value;
                if (m_progressChangedEventHandler == null)
                {
                    G64ToAsfConverterInstance.ProgressChanged -= OnProgressChanged;
                }
            }
        }

        protected internal Lantedor.Sdk.Media.Export.G64ToAsfConverter G64ToAsfConverterInstance { get; protected set; }

        /// <summary>
        /// Null means no outside ConversionFinished subscriber.
        /// </summary>
        private EventHandler<ConversionFinishedEventArgs> m_conversionFinishedEventHandler;
        /// <summary>
        /// Null means no outside ProgressChanged subscriber.
        /// </summary>
        private EventHandler<ProgressChangedEventArgs> m_progressChangedEventHandler;

        // Evenhandler to override to avoid conflict with inside/outside caller event.
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Internal Implementation of EventHandler.")]
        private event EventHandler<ConversionFinishedEventArgs> ConversionFinishedInternal
        {
            add
            {
                // Lock-free add: read list A, combine it into B, and store B only if the field
                // still holds A; if a concurrent add or remove stored C first, CompareExchange
                // returns C and the loop retries from C, so no handler is lost.
                var initialValue = m_conversionFinishedEventHandler;
                EventHandler<ConversionFinishedEventArgs> result;
                do
                {
                    result = initialValue;
                    var combined = (EventHandler<ConversionFinishedEventArgs>)Delegate.Combine(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_conversionFinishedEventHandler, combined, result);
                } while (initialValue != result);
            }
            remove
            {
                // Same retry loop with Delegate.Remove; removing a handler that is not subscribed
                // leaves the list unchanged.
                var initialValue = m_conversionFinishedEventHandler;

                EventHandler<ConversionFinishedEventArgs> result;
                do
                {
                    result = initialValue;
                    var combined = (EventHandler<ConversionFinishedEventArgs>)Delegate.Remove(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_conversionFinishedEventHandler, combined, result);
                } while (initialValue != result);
            }
        }

        // Evenhandler to override to avoid conflict with inside/outside caller event.
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Internal Implementation of EventHandler.")]
        private event EventHandler<ProgressChangedEventArgs> ProgressChangedInternal
        {
            add
            {
                // Same compare-and-swap add as for ConversionFinished, applied to the
                // ProgressChanged field.
                var initialValue = m_progressChangedEventHandler;
                EventHandler<ProgressChangedEventArgs> result;
                do
                {
                    result = initialValue;
                    var combined = (EventHandler<ProgressChangedEventArgs>)Delegate.Combine(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_progressChangedEventHandler, combined, result);
                } while (initialValue != result);
            }
            remove
            {
                // Compare-and-swap removal for the ProgressChanged field, retried until no other
                // thread changed it in between.
                var initialValue = m_progressChangedEventHandler;

                EventHandler<ProgressChangedEventArgs> result;
                do
                {
                    result = initialValue;
                    var combined = (EventHandler<ProgressChangedEventArgs>)Delegate.Remove(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_progressChangedEventHandler, combined, result);
                } while (initialValue != result);
            }
        }

        private void OnConversionFinished(object sender, Lantedor.Sdk.Media.Export.ConversionFinishedEventArgs e)
        {
            // Snapshots the field so the list cannot become null between the check and the call.
            var conversionFinishedEventHandler = m_conversionFinishedEventHandler;
            if (conversionFinishedEventHandler != null)
            {
                // Events from the wrapped converter are re-raised with this wrapper as sender, and
                // other senders are mapped by TryConvertToBridge; in both branches the inner
                // arguments are converted with ToBridge.
                if (object.ReferenceEquals(sender, G64ToAsfConverterInstance))
                {
                    conversionFinishedEventHandler(this, e.ToBridge());
                }
                else
                {
                    conversionFinishedEventHandler(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e.ToBridge());
                }
            }
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Local copy for the same reason as in OnConversionFinished.
            var progressChangedEventHandler = m_progressChangedEventHandler;
            if (progressChangedEventHandler != null)
            {
                if (object.ReferenceEquals(sender, G64ToAsfConverterInstance))
                {
                    // The ProgressChangedEventArgs object is forwarded as is, because it is the
                    // same System.ComponentModel type on both sides.
                    progressChangedEventHandler(this, e);
                }
                else
                {
                    progressChangedEventHandler(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
                }
            }
        }

        public G64ToAsfConverter()
            : this(new Lantedor.Sdk.Media.Export.G64ToAsfConverter())
        {
        }

        public void BeginConversion()
        {
            try
            {
                G64ToAsfConverterInstance.BeginConversion();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public void CancelConversion(bool deleteConversionFile)
        {
            try
            {
                // The deleteConversionFile flag is passed through to the inner converter
                // unchanged.
                G64ToAsfConverterInstance.CancelConversion(deleteConversionFile);
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public System.Collections.Generic.List<AsfProfile> GetAsfProfilesInformation()
        {
            try
            {
                // A null profile list stays null; otherwise the list is converted with ToBridge
                // into bridge AsfProfile items.
                var result = G64ToAsfConverterInstance.GetAsfProfilesInformation();
                return result == null ? null : result.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public void Initialize(String filePath, Boolean displayDateTime, Boolean writeCameraName, Boolean exportAudio, String outputFilePath, Guid profileId)
        {
            try
            {
                // All six arguments are forwarded unchanged, including the source and output paths
                // and the profile Guid.
                G64ToAsfConverterInstance.Initialize(filePath, displayDateTime, writeCameraName, exportAudio, outputFilePath, profileId);
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="G64ToAsfConverter"/> class.
        /// </summary>
        ~G64ToAsfConverter()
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
                // Both relays are unhooked on either the Dispose or the finalizer path, so the
                // inner converter stops calling into this wrapper.
                G64ToAsfConverterInstance.ConversionFinished -= OnConversionFinished;
                G64ToAsfConverterInstance.ProgressChanged -= OnProgressChanged;

                // Only the explicit Dispose path disposes the inner converter; the finalizer path
                // only clears the reference.
                if (disposing)
                {
					// Dispose managed resources here.
                    G64ToAsfConverterInstance.Dispose();
                }
                // Dispose native resources here.
                G64ToAsfConverterInstance = null;
                // Set last, so any later Dispose or finalizer run skips the whole block.
                m_disposed = true;
            }
        }

        #endregion

    }
}
