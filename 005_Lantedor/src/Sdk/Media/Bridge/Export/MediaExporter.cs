/*
 * Wraps an inner media exporter so that callers can initialise it for a camera, start and cancel
 * an export over a time range, and read its capabilities and output files, all with bridge types.
 * The Initialize overloads and the export calls convert engine and range arguments with ToInternal
 * before forwarding, and inner SdkExceptions are rethrown as bridge SdkExceptions. Each of the
 * three events attaches one forwarding handler to the inner exporter on the first bridge
 * subscription and detaches it when the last subscriber leaves. The handlers convert event
 * arguments with ToBridge and report this wrapper as sender. Disposal detaches all three handlers
 * and, when called explicitly, also disposes the inner exporter.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Bridge;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge.Export
{
    using IEngine = Lantedor.Sdk.Bridge.IEngine;

    public sealed class MediaExporter : IDisposable
    {
        private bool m_disposed;

        /// <summary>
        /// The inner exporter that does the work. The constructors set it and disposal clears it,
        /// so a member used after disposal has nothing to forward to.
        /// </summary>
        protected internal Sdk.Media.Export.MediaExporter MediaExporterInstance
        {
            get;
            protected set;
        }

        /// <summary>
        /// Private list of bridge subscribers; whether it is null decides if OnExportEnded is
        /// attached to the inner exporter.
        /// </summary>
        private event EventHandler<ExportEndedEventArgs> ExportEndedInternal;

        public new event EventHandler<ExportEndedEventArgs> ExportEnded
        {
            add
            {
                // Only the first subscriber triggers the inner subscription, so the inner event
                // carries a single forwarding handler.
                if (ExportEndedInternal == null)
                {
                    MediaExporterInstance.ExportEnded += OnExportEnded;
                }
                ExportEndedInternal += value;
            }
            remove
            {
                ExportEndedInternal -= value;
                // An empty list after removal lets the inner handler be detached; removing an
                // unknown handler changes nothing, and the handler stays attached while other
                // subscribers remain.
                if (ExportEndedInternal == null)
                {
                    MediaExporterInstance.ExportEnded -= OnExportEnded;
                }
            }
        }

        private event EventHandler<ExportStartedEventArgs> ExportStartedInternal;

        public new event EventHandler<ExportStartedEventArgs> ExportStarted
        {
            add
            {
                if (ExportStartedInternal == null)
                {
                    MediaExporterInstance.ExportStarted += OnExportStarted;
                }
                ExportStartedInternal += value;
            }
            remove
            {
                ExportStartedInternal -= value;
                if (ExportStartedInternal == null)
                {
                    MediaExporterInstance.ExportStarted -= OnExportStarted;
                }
            }
        }

        private event EventHandler<ExportStatisticsEventArgs> StatisticsReceivedInternal;

        public new event EventHandler<ExportStatisticsEventArgs> StatisticsReceived
        {
            add
            {
                if (StatisticsReceivedInternal == null)
                {
                    MediaExporterInstance.StatisticsReceived += OnStatisticsReceived;
                }
                StatisticsReceivedInternal += value;
            }
            remove
            {
                StatisticsReceivedInternal -= value;
                if (StatisticsReceivedInternal == null)
                {
                    MediaExporterInstance.StatisticsReceived -= OnStatisticsReceived;
                }
            }
        }

        private void OnExportEnded(object sender, Sdk.Media.Export.ExportEndedEventArgs e)
        {
            // A local copy is taken so the list cannot turn null between the check and the call if
            // a subscriber leaves on another thread.
            EventHandler<ExportEndedEventArgs> internalExportEnded = ExportEndedInternal;
            if (internalExportEnded != null)
            {
                // Events raised by the wrapped exporter appear to come from this wrapper, and any
                // other sender is converted with TryConvertToBridge.
                if (ReferenceEquals(sender, MediaExporterInstance))
                {
                    internalExportEnded(this, e.ToBridge());
                }
                else
                {
                    internalExportEnded(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        private void OnExportStarted(object sender, Sdk.Media.Export.ExportStartedEventArgs e)
        {
            EventHandler<ExportStartedEventArgs> internalExportStarted = ExportStartedInternal;
            if (internalExportStarted != null)
            {
                if (ReferenceEquals(sender, MediaExporterInstance))
                {
                    internalExportStarted(this, e.ToBridge());
                }
                else
                {
                    internalExportStarted(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        private void OnStatisticsReceived(object sender, Sdk.Media.Export.ExportStatisticsEventArgs e)
        {
            // Follows the same pattern as the other two handlers: the snapshot is invoked with the
            // argument converted by ToBridge once per call.
            EventHandler<ExportStatisticsEventArgs> internalStatisticsReceived = StatisticsReceivedInternal;
            if (internalStatisticsReceived != null)
            {
                if (ReferenceEquals(sender, MediaExporterInstance))
                {
                    internalStatisticsReceived(this, e.ToBridge());
                }
                else
                {
                    internalStatisticsReceived(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        public ExporterCapabilities ExporterCapabilities
        {
            get
            {
                try
                {
                    // The capabilities are converted to their bridge form on every read.
                    return MediaExporterInstance.ExporterCapabilities.ToBridge();
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        public List<string> ExportFileList
        {
            get
            {
                try
                {
                    // Returns whatever list the inner exporter gives, without making a copy in
                    // this wrapper.
                    return MediaExporterInstance.ExportFileList;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal MediaExporter(Sdk.Media.Export.MediaExporter instance)
        {
            MediaExporterInstance = instance;
        }

        public MediaExporter()
            : this(new Sdk.Media.Export.MediaExporter())
        {
        }

        public void BeginExport(DateTimeRange range, string filePath, bool includeWatermark)
        {
            try
            {
                // The range is converted with ToInternal, and the path and the watermark flag are
                // passed on unchanged.
                MediaExporterInstance.BeginExport(range.ToInternal(), filePath, includeWatermark);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        public void CancelExport(bool deleteExportFiles)
        {
            try
            {
                // The flag is forwarded unchanged to the inner exporter.
                MediaExporterInstance.CancelExport(deleteExportFiles);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// The four overloads differ only in whether they pass a client subnet and archive sources.
        /// Each one converts the engine with ToInternal and forwards the rest unchanged. This
        /// overload takes the archive sources as an array and passes no subnet.
        /// </summary>
        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid[] archiveSources)
        {
            try
            {
                MediaExporterInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, archiveSources);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Passes both the subnet and the archive sources; here the sources are an enumerable
        /// rather than an array.
        /// </summary>
        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet, IEnumerable<Guid> archiveSources)
        {
            try
            {
                MediaExporterInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, clientSubnet, archiveSources);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid, Guid clientSubnet)
        {
            try
            {
                MediaExporterInstance.Initialize(sdkEngine.ToInternal(), cameraGuid, clientSubnet);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        public void Initialize(IEngine sdkEngine, Guid cameraGuid)
        {
            try
            {
                MediaExporterInstance.Initialize(sdkEngine.ToInternal(), cameraGuid);
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// On the finalizer path the handlers are detached and the reference is cleared, but the
        /// inner exporter is not disposed because disposing is false.
        /// </summary>
        ~ MediaExporter()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by m_disposed, so a second call does nothing. Handlers are detached on both
        /// paths so the inner exporter stops calling this wrapper, and only an explicit Dispose
        /// also disposes the inner exporter before the reference is cleared.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                MediaExporterInstance.ExportEnded -= OnExportEnded;
                MediaExporterInstance.ExportStarted -= OnExportStarted;
                MediaExporterInstance.StatisticsReceived -= OnStatisticsReceived;

                if (disposing)
                {
                    MediaExporterInstance.Dispose();
                }

                MediaExporterInstance = null;
                m_disposed = true;
            }
        }
    }
}
