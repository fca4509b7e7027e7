/*
 * Adapts a bridge-side export extension to the public export interface. SDK-typed arguments such
 * as the engine, export parameters and format are converted inward with ToBridge, and results and
 * event data come back through ToInternal. Each public event keeps its own private delegate list
 * and attaches a single handler to the matching inner event only while that list has subscribers;
 * that handler converts the inner event arguments and raises the private list. Exports follow the
 * Begin/End asynchronous pattern, where the IAsyncResult from BeginExport is returned unchanged
 * and must later be passed to EndExport. Dispose detaches both inner handlers before disposing the
 * inner instance.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Export
{
    /// <summary>
    /// Exposes a bridge-side IExportExtension through the public export interface and forwards its
    /// two events with converted arguments. Only Lantedor.Sdk.SdkException is caught, and it is
    /// rethrown as Lantedor.Sdk.Bridge.SdkException; other exceptions pass through unchanged.
    /// </summary>
    [Lantedor.Sdk.BridgeGenerator.Attributes.InterfaceWrapperAttribute(typeof(IExportExtension))]
    internal class ExportExtension : Lantedor.Sdk.Media.Extension.Export.IExportExtension, Lantedor.Sdk.Media.Extension.IMediaExtension, System.IDisposable, Lantedor.Sdk.Media.Extension.Bridge.IToInternalable<Lantedor.Sdk.Media.Extension.Export.IExportExtension>
    {

        /// <summary>
        /// Keeps the caller's own context object so the getter hands back what was assigned rather
        /// than the bridge wrapper. It is null until first set.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Extension.Contract.IHostingContext IHostingContextInstance { get; protected set; }

        public virtual Lantedor.Sdk.Media.Extension.Contract.IHostingContext HostingContext
        {
            get
            {
                return this.IHostingContextInstance;
            }
            set
            {
                // The inner extension is updated before the stored value changes. A throwing inner
                // setter therefore leaves the old context in place, and its exception is not
                // translated.
                this.IExportExtensionInstance.HostingContext = new Lantedor.Sdk.Media.Extension.Bridge.Contract.HostingContext(value);
                this.IHostingContextInstance = value;
            }
        }

        /// <summary>
        /// The inner export extension that every forwarding member and both event bridges work on.
        /// </summary>
        protected internal IExportExtension IExportExtensionInstance { get; protected set; }

        /// <summary>
        /// Holds the public subscribers. Whether it is null decides whether the bridge handler is
        /// currently attached to the inner event.
        /// </summary>
        private event System.EventHandler<Lantedor.Sdk.Media.Export.ExportStartedEventArgs> ExportingNewFileInternal;

        public event System.EventHandler<Lantedor.Sdk.Media.Export.ExportStartedEventArgs> ExportingNewFile
        {
            add
            {
                // Only the first subscriber attaches OnExportingNewFile to the inner event. Later
                // adds just grow the private list, so each inner event is relayed once no matter
                // how many public handlers exist.
                if (this.ExportingNewFileInternal == null)
                {
                    this.IExportExtensionInstance.ExportingNewFile += new System.EventHandler<Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs>(this.OnExportingNewFile);
                }
                this.ExportingNewFileInternal += value;
            }
            remove
            {
                // The handler is removed first, so the null check below sees the list as it stands
                // after removal. Removing the last subscriber detaches the bridge handler.
                this.ExportingNewFileInternal -= value;
                if (this.ExportingNewFileInternal == null)
                {
                    // A freshly built delegate still removes the earlier subscription, because
                    // delegates compare equal when both target and method match.
                    this.IExportExtensionInstance.ExportingNewFile -= new System.EventHandler<Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs>(this.OnExportingNewFile);
                }
            }
        }

        /// <summary>
        /// Holds the public statistics subscribers, and its null state drives attachment in the
        /// same way as ExportingNewFileInternal.
        /// </summary>
        private event System.EventHandler<Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs> StatisticsReceivedInternal;

        public event System.EventHandler<Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs> StatisticsReceived
        {
            add
            {
                // Same lazy pattern as ExportingNewFile. For example, two public adds lead to one
                // inner subscription, and the inner handler goes away only after both are removed.
                if (this.StatisticsReceivedInternal == null)
                {
                    this.IExportExtensionInstance.StatisticsReceived += new System.EventHandler<Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs>(this.OnStatisticsReceived);
                }
                this.StatisticsReceivedInternal += value;
            }
            remove
            {
                this.StatisticsReceivedInternal -= value;
                if (this.StatisticsReceivedInternal == null)
                {
                    this.IExportExtensionInstance.StatisticsReceived -= new System.EventHandler<Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs>(this.OnStatisticsReceived);
                }
            }
        }

        private void OnExportingNewFile(object sender, Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs e)
        {
            // Copying the delegate to a local keeps a concurrent remove from nulling the field
            // between the check and the call, which would otherwise throw a
            // NullReferenceException.
            System.EventHandler<Lantedor.Sdk.Media.Export.ExportStartedEventArgs> temp = this.ExportingNewFileInternal;
            if (temp != null)
            {
                // The sender is passed on unchanged, so subscribers see the object that raised the
                // inner event rather than this wrapper. Only the arguments are converted with
                // ToInternal.
                temp(sender, e.ToInternal());
            }
        }

        private void OnStatisticsReceived(object sender, Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs e)
        {
            // Uses the same local-copy guard as OnExportingNewFile, converting the bridge
            // statistics arguments before raising the public event.
            System.EventHandler<Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs> temp = this.StatisticsReceivedInternal;
            if (temp != null)
            {
                temp(sender, e.ToInternal());
            }
        }

        public virtual string FriendlyName
        {
            get
            {
                try
                {
                    return this.IExportExtensionInstance.FriendlyName;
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
                    this.IExportExtensionInstance.FriendlyName = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        public virtual bool IsHostedRemotely
        {
            get
            {
                try
                {
                    return this.IExportExtensionInstance.IsHostedRemotely;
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
                    this.IExportExtensionInstance.IsHostedRemotely = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        public ExportExtension(IExportExtension instance)
        {
            this.IExportExtensionInstance = instance;
        }

        public void Initialize(string streamId, Lantedor.Sdk.IEngine engine, string networkAdapterBinding)
        {
            try
            {
                // The engine is converted with ToBridge, while the stream id and adapter binding
                // strings pass through unchanged.
                this.IExportExtensionInstance.Initialize(streamId, engine.ToBridge(), networkAdapterBinding);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public System.IAsyncResult BeginExport(Lantedor.Sdk.Media.Export.ExportParameters parameters, System.AsyncCallback callback, object state)
        {
            try
            {
                // The parameters are converted, but the callback and state are passed untouched.
                // The callback therefore receives the inner IAsyncResult, and that same object is
                // returned here.
                System.IAsyncResult returnValue = this.IExportExtensionInstance.BeginExport(parameters.ToBridge(), callback, state);
                return object.Equals(returnValue, null) ? null : returnValue;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public bool EndExport(System.IAsyncResult asyncResult)
        {
            try
            {
                // The asyncResult from BeginExport goes back to the inner instance as it is. That
                // works because BeginExport never wraps the IAsyncResult it returns.
                bool returnValue = this.IExportExtensionInstance.EndExport(asyncResult);
                return object.Equals(returnValue, false) ? false : returnValue;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void CancelExport(bool deleteExportedFiles)
        {
            try
            {
                this.IExportExtensionInstance.CancelExport(deleteExportedFiles);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public Lantedor.Sdk.Media.Extension.Export.ExportRule GetExportRules(Lantedor.Sdk.Media.Export.ExportFormat format)
        {
            try
            {
                // The format is converted inward, and the inner ExportRule is converted back with
                // ToInternal. Both conversions run inside the try block, so their SdkExceptions
                // are translated too.
                return this.IExportExtensionInstance.GetExportRules(format.ToBridge()).ToInternal();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void InitializeExtension()
        {
            try
            {
                this.IExportExtensionInstance.InitializeExtension();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void ResetState()
        {
            try
            {
                this.IExportExtensionInstance.ResetState();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        public void ReceiveCustomMessage(Lantedor.Sdk.Media.Extension.Contract.CustomMessage message)
        {
            try
            {
                this.IExportExtensionInstance.ReceiveCustomMessage(message.ToBridge());
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Returns the wrapper itself, since it already implements the public export interface.
        /// </summary>
        public Lantedor.Sdk.Media.Extension.Export.IExportExtension ToInternal()
        {
            return this;
        }

        ~ExportExtension ()
        {
            // Only the hook runs from the finalizer. Inner handlers and the inner instance are
            // left alone, because those objects may already be finalized.
            this.Dispose(false);
        }

        public void Dispose()
        {
            // Both bridge handlers are detached unconditionally before disposal, so a disposed
            // inner extension cannot call back into this wrapper even if public subscribers
            // remain.
            this.IExportExtensionInstance.ExportingNewFile -= new System.EventHandler<Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs>(this.OnExportingNewFile);
            this.IExportExtensionInstance.StatisticsReceived -= new System.EventHandler<Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs>(this.OnStatisticsReceived);
            this.Dispose(true);
            // Runs after the hook, so Dispose(bool) overrides can still reach the inner instance.
            this.IExportExtensionInstance.Dispose();
        }

        /// <summary>
        /// An empty extension point that subclasses override. The disposing flag is true from
        /// Dispose and false from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }
    }
}
