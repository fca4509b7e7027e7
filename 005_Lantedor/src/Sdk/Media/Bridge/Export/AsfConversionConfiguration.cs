/*
 * Exposes the ASF export settings of an inner conversion configuration as bridge properties: the
 * date-time display flag, the audio export flag and the profile Guid. Each get and set goes
 * straight to the inner object, and an inner SdkException is rethrown wrapped as a bridge
 * SdkException. Disposal releases the inner reference once without disposing it.
 */
using System;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge.Export
{
    public class AsfConversionConfiguration : IExporterConfiguration, IDisposable
    {
        private bool m_disposed;

        /// <summary>
        /// The inner configuration that holds the actual values; this wrapper keeps no copy of
        /// them.
        /// </summary>
        protected internal Sdk.Media.Export.AsfConversionConfiguration AsfConversionConfigurationInstance
        {
            get;
            protected set;
        }

        /// <summary>
        /// A forwarded flag; the wrapper applies no default or validation of its own.
        /// </summary>
        public bool AsfDisplayDateTime
        {
            get
            {
                try
                {
                    return AsfConversionConfigurationInstance.AsfDisplayDateTime;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    AsfConversionConfigurationInstance.AsfDisplayDateTime = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        public bool AsfExportAudio
        {
            get
            {
                try
                {
                    return AsfConversionConfigurationInstance.AsfExportAudio;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    AsfConversionConfigurationInstance.AsfExportAudio = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Values are passed through unchecked in both directions, so Guid.Empty reaches the inner
        /// object as it is.
        /// </summary>
        public Guid AsfProfile
        {
            get
            {
                try
                {
                    return AsfConversionConfigurationInstance.AsfProfile;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    AsfConversionConfigurationInstance.AsfProfile = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal AsfConversionConfiguration(Sdk.Media.Export.AsfConversionConfiguration instance)
        {
            AsfConversionConfigurationInstance = instance;
        }

        /// <summary>
        /// Public construction creates a new inner configuration, while the internal overload wraps
        /// an existing one.
        /// </summary>
        public AsfConversionConfiguration()
            : this(new Sdk.Media.Export.AsfConversionConfiguration())
        {
        }

        ~ AsfConversionConfiguration()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by m_disposed, so repeated calls do nothing. It clears the inner reference on
        /// both the explicit and the finalizer path, after which the properties have no instance to
        /// forward to.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                AsfConversionConfigurationInstance = null;
                m_disposed = true;
            }
        }
    }
}
