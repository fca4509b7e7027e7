/*
 * Wraps an inner motion detection configuration object in a public bridge class and forwards each
 * weight and sensitivity read or write straight to it. Every accessor catches the inner
 * SdkException and rethrows it as the bridge SdkException, so callers only deal with the bridge
 * type. The public constructor builds a new inner object, while the internal one adopts an
 * existing instance. Disposing only drops the reference to the inner object. After that, any
 * property access fails with a NullReferenceException, which the catch blocks do not convert.
 */
using System;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    /// <summary>
    /// Represents the motion detection config.
    /// </summary>
    public class MotionDetectionConfiguration : IDisposable
    {
        /// <summary>
        /// Set by the first Dispose pass so that later calls, whether explicit or from the
        /// finalizer, return at once.
        /// </summary>
        private bool m_disposed;
        /// <summary>Gets the internal instance of the underlying object.</summary>
        protected internal Lantedor.Sdk.Media.Video.MotionDetectionConfiguration MotionDetectionConfigurationInstance { get; protected set; }

        /// <summary>
        /// Gets or sets the weighting used for the chroma channel (DC color).
        /// </summary>
        public uint H264ChromaWeight 
        {
            get 
            {
                // Only the forwarding call is guarded, and only the inner SdkException is caught;
                // other exception types pass out unchanged.
                try
                {
                    return MotionDetectionConfigurationInstance.H264ChromaWeight;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    // The original exception is handed to the bridge exception's constructor, so
                    // callers can catch a single bridge type.
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set 
            {
                try
                {
                    // The value is passed through unchanged; any range check belongs to the inner
                    // object, and its errors arrive through the catch below.
                    MotionDetectionConfigurationInstance.H264ChromaWeight = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the weighting used for the intra coded frames (count of intra coded macroblocks).
        /// </summary>
        public uint H264IntraWeight 
        {
            get 
            {
                try
                {
                    // Uses the same pass-through and exception wrapping as the chroma weight, with
                    // no conversion of the uint value.
                    return MotionDetectionConfigurationInstance.H264IntraWeight;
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
                    MotionDetectionConfigurationInstance.H264IntraWeight = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the weighting used for the luma channel (DC intensity).
        /// </summary>
        public uint H264LumaWeight 
        {
            get 
            {
                try
                {
                    return MotionDetectionConfigurationInstance.H264LumaWeight;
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
                    MotionDetectionConfigurationInstance.H264LumaWeight = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the weighting used for vector sum.
        /// </summary>
        public uint H264VectorWeight 
        {
            get 
            {
                try
                {
                    return MotionDetectionConfigurationInstance.H264VectorWeight;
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
                    MotionDetectionConfigurationInstance.H264VectorWeight = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the sensitivity of the motion detector.
        /// </summary>
        public uint Sensitivity 
        {
            get 
            {
                try
                {
                    // No bounds are applied at this level; zero or uint.MaxValue reach the inner
                    // object as given.
                    return MotionDetectionConfigurationInstance.Sensitivity;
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
                    MotionDetectionConfigurationInstance.Sensitivity = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Stores the given reference without copying it, so changes made through this wrapper are
        /// seen by every other holder of the same inner object.
        /// </summary>
        internal MotionDetectionConfiguration(Lantedor.Sdk.Media.Video.MotionDetectionConfiguration instance)
        {
            MotionDetectionConfigurationInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionDetectionConfiguration"/> class.
        /// </summary>
        public MotionDetectionConfiguration():
            this(new Lantedor.Sdk.Media.Video.MotionDetectionConfiguration())
        {
        }

        #region Dispose

        /// <remarks>Releases the managed objects if not already released.</remarks>
        ~MotionDetectionConfiguration()
        {
            // The finalizer passes false, but the current body does the same work for either flag.
            Dispose(false);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            // The reference is already cleared, so the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        /// <summary/>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless: the second call finds the flag set and does
            // nothing.
            if (m_disposed)
                return;
            // Only the reference is cleared; the inner object is not disposed here and stays
            // usable by anyone else holding it.
            MotionDetectionConfigurationInstance = null;
            m_disposed = true;
        }

        #endregion Dispose
    }
}
