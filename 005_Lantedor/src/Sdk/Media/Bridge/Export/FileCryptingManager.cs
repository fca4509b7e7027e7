/*
 * Exposes an inner-namespace file crypting manager through a public bridge type. Each call
 * forwards to FileCryptingManagerInstance, and any inner SdkException is rethrown as the bridge
 * SdkException. Encryption and decryption use the Begin/End asynchronous pattern. Begin returns
 * the inner manager's IAsyncResult as is, callers hand it back to End or Cancel, and End converts
 * the inner result with ToBridge. ProgressUpdated is relayed lazily: the first subscriber hooks
 * OnProgressUpdated onto the inner event, subscribers live in a delegate field updated by
 * compare-and-swap, and the last removal or Dispose unhooks the relay.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Media.Export;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge.Export
{
    public sealed class FileCryptingManager : IDisposable
    {
        /// <summary>
        /// Wraps an existing inner manager; the public parameterless constructor delegates here
        /// with a newly created one.
        /// </summary>
        internal FileCryptingManager(Lantedor.Sdk.Media.Export.FileCryptingManager instance)
        {
            FileCryptingManagerInstance = instance;
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressUpdated
        {
            add
            {
                // The inner event is hooked only when no outside handler is registered yet, so
                // OnProgressUpdated is attached once however many callers subscribe.
                if (m_progressUpdatedEventHandler == null)
                {
                    FileCryptingManagerInstance.ProgressUpdated += OnProgressUpdated;
                }
                ProgressUpdatedInternal += value;
            }

            remove
            {
                // The handler is removed before the null check, so removing the last subscriber is
                // what detaches OnProgressUpdated from the inner manager.
                ProgressUpdatedInternal -= value;
                if (m_progressUpdatedEventHandler == null)
                {
                    FileCryptingManagerInstance.ProgressUpdated -= OnProgressUpdated;
                }
            }
        }

        protected internal Lantedor.Sdk.Media.Export.FileCryptingManager FileCryptingManagerInstance { get; protected set; }

        /// <summary>
        /// Combined list of outside ProgressUpdated subscribers; null means none.
        /// </summary>
        private EventHandler<ProgressChangedEventArgs> m_progressUpdatedEventHandler;

        // Evenhandler to override to avoid conflict with inside/outside caller event.
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Internal Implementation of EventHandler.")]
        private event EventHandler<ProgressChangedEventArgs> ProgressUpdatedInternal
        {
            add
            {
                // Lock-free add: combine the read list A with the new handler into B, and publish
                // B only if the field still equals A; if another thread stored C first,
                // CompareExchange returns C, the loop condition fails, and the combine is redone
                // on C.
                var initialValue = m_progressUpdatedEventHandler;
                EventHandler<ProgressChangedEventArgs> result;
                do
                {
                    result = initialValue;
                    var combined = (EventHandler<ProgressChangedEventArgs>)Delegate.Combine(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_progressUpdatedEventHandler, combined, result);
                } while (initialValue != result);
            }
            remove
            {
                // Mirrors the add loop with Delegate.Remove; a handler not present leaves the list
                // as it was.
                var initialValue = m_progressUpdatedEventHandler;

                EventHandler<ProgressChangedEventArgs> result;
                do
                {
                    result = initialValue;
                    var combined = (EventHandler<ProgressChangedEventArgs>)Delegate.Remove(result, value);
                    initialValue = System.Threading.Interlocked.CompareExchange(ref m_progressUpdatedEventHandler, combined, result);
                } while (initialValue != result);
            }
        }

        private void OnProgressUpdated(object sender, ProgressChangedEventArgs e)
        {
            // A local snapshot keeps the null check and the invocation on the same list even if a
            // subscriber leaves concurrently.
            var progressUpdatedEventHandler = m_progressUpdatedEventHandler;
            if (progressUpdatedEventHandler != null)
            {
                // Events from the wrapped manager are re-raised with this wrapper as sender; other
                // senders are mapped by TryConvertToBridge. The ProgressChangedEventArgs object is
                // passed on unchanged.
                if (object.ReferenceEquals(sender, FileCryptingManagerInstance))
                {
                    progressUpdatedEventHandler(this, e);
                }
                else
                {
                    progressUpdatedEventHandler(GeneralSdkBridgeConverter.TryConvertToBridge(sender), e);
                }
            }
        }

        public FileCryptingManager()
            : this(new Lantedor.Sdk.Media.Export.FileCryptingManager())
        {
        }

        public void CancelDecryption(IAsyncResult asyncResult)
        {
            try
            {
                // Takes the IAsyncResult issued by the inner manager's BeginDecryption, which
                // BeginDecryption here returns without wrapping.
                FileCryptingManagerInstance.CancelDecryption(asyncResult);
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public void CancelEncryption(IAsyncResult asyncResult)
        {
            try
            {
                FileCryptingManagerInstance.CancelEncryption(asyncResult);
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public IAsyncResult BeginDecryption(string inputFileName, string password, AsyncCallback callback, Object state)
        {
            try
            {
                // The inner IAsyncResult is returned as the same object, so it can go straight
                // back into EndDecryption or CancelDecryption of this wrapper.
                var result = FileCryptingManagerInstance.BeginDecryption(inputFileName, password, callback, state);
                return result == null ? null : result;
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public IAsyncResult BeginEncryption(string inputFileName, string password, AsyncCallback callback, Object state)
        {
            try
            {
                var result = FileCryptingManagerInstance.BeginEncryption(inputFileName, password, callback, state);
                return result == null ? null : result;
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public FileEncryptionResult EndDecryption(IAsyncResult asyncResult)
        {
            try
            {
                // A null inner result stays null; otherwise the inner FileEncryptionResult is
                // converted with ToBridge.
                var result = FileCryptingManagerInstance.EndDecryption(asyncResult);
                return result == null ? null : result.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        public FileEncryptionResult EndEncryption(IAsyncResult asyncResult)
        {
            try
            {
                var result = FileCryptingManagerInstance.EndEncryption(asyncResult);
                return result == null ? null : result.ToBridge();
            }
            catch (Lantedor.Sdk.SdkException sdkException)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(sdkException);
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="FileCryptingManager"/> class.
        /// </summary>
        ~FileCryptingManager()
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
                // The relay is unhooked on both the Dispose and the finalizer path so the inner
                // manager no longer calls back into this wrapper.
                FileCryptingManagerInstance.ProgressUpdated -= OnProgressUpdated;

                // Only an explicit Dispose disposes the inner manager; the finalizer path just
                // drops the reference.
                if (disposing)
                {
					// Dispose managed resources here.
                    FileCryptingManagerInstance.Dispose();
                }
                // Dispose native resources here.
                FileCryptingManagerInstance = null;
                m_disposed = true;
            }
        }

        #endregion

    }
}
