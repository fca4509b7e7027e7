/*
 * Wraps an inner ASF profile and forwards its name, description and profile Guid through
 * read-write properties. Each accessor catches an inner SdkException and rethrows it as a bridge
 * SdkException built from the original. Disposing clears the inner reference once, guarded by a
 * flag.
 */
using System;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge.Export
{
    public class AsfProfile : IDisposable
    {
        private bool m_disposed;

        /// <summary>
        /// The backing inner profile; every property reads and writes it directly, and the wrapper
        /// stores no values of its own.
        /// </summary>
        protected internal Sdk.Media.Export.AsfProfile AsfProfileInstance
        {
            get;
            protected set;
        }

        /// <summary>
        /// No check is made here, and null or empty values go to the inner setter as they are.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    return AsfProfileInstance.Name;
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
                    AsfProfileInstance.Name = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        public string Description
        {
            get
            {
                try
                {
                    return AsfProfileInstance.Description;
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
                    AsfProfileInstance.Description = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// The identifying Guid is forwarded unchanged in both directions.
        /// </summary>
        public Guid Profile
        {
            get
            {
                try
                {
                    return AsfProfileInstance.Profile;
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
                    AsfProfileInstance.Profile = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal AsfProfile(Sdk.Media.Export.AsfProfile instance)
        {
            AsfProfileInstance = instance;
        }

        /// <summary>
        /// Creates a new inner profile for callers outside the assembly, who cannot reach the
        /// internal constructor.
        /// </summary>
        public AsfProfile()
            : this(new Sdk.Media.Export.AsfProfile())
        {
        }

        ~ AsfProfile()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes the body run only once; the inner profile is released but not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                AsfProfileInstance = null;
                m_disposed = true;
            }
        }
    }
}
