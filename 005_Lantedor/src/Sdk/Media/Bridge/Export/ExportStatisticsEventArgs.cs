using Lantedor.Sdk.Media.Export;
using System;
using System.Linq;

namespace Lantedor.Sdk.Media.Bridge.Export
{

    /// <summary>
    /// This class contains statistics about an export in progress.
    /// </summary>
    public class ExportStatisticsEventArgs : System.EventArgs, System.IDisposable
    {

        /// <summary>
        /// Set once, so repeated Dispose calls do nothing further.
        /// </summary>
        private bool m_disposed;

        #region SecurityCenter Objects

        /// <summary>
        /// Gets the instance of SecurityCenter ExportStatisticsEventArgs object.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs ExportStatisticsEventArgsInstance
        {
            // Each property reads or writes this object directly. There is no local copy of the
            // statistics.
            get; protected set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the export bitrate in Mbit/s at the time the statistics were queried.
        /// </summary>
        public double BitRate
        {
            get
            {
                try
                {
                    // Passed through with no unit conversion, so the value is in whatever unit the
                    // SDK object uses.
                    return ExportStatisticsEventArgsInstance.BitRate;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // There is no range check. Negative values, NaN and infinity all reach the SDK
                    // object as given.
                    ExportStatisticsEventArgsInstance.BitRate = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the export progression in percentage.
        /// </summary>
        public double ExportPercentComplete
        {
            get
            {
                try
                {
                    // Read straight from the SDK. This layer does not compute it from
                    // TotalBytesTransfered.
                    return ExportStatisticsEventArgsInstance.ExportPercentComplete;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // Not clamped. Whether the scale is 0 to 100 or something else is left to the
                    // SDK object.
                    ExportStatisticsEventArgsInstance.ExportPercentComplete = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the export framerate in fps at the time the statistics were queried.
        /// </summary>
        public double FrameRate
        {
            get
            {
                try
                {
                    return ExportStatisticsEventArgsInstance.FrameRate;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // Written through unchanged, with the same lack of validation as BitRate.
                    ExportStatisticsEventArgsInstance.FrameRate = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the total count of bytes encrypted counting from the beginning of the export.
        /// </summary>
        public long TotalBytesTransfered
        {
            get
            {
                try
                {
                    // A long counter returned as is. This layer does no overflow or negative-value
                    // handling.
                    return ExportStatisticsEventArgsInstance.TotalBytesTransfered;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // Setting this does not update ExportPercentComplete or any other statistic
                    // here.
                    ExportStatisticsEventArgsInstance.TotalBytesTransfered = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new global::Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Constructs the instance with specified  instance.
        /// </summary>
        /// <param name="instance">Instance of Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs within the SecurityCenter object model.</param>
        internal ExportStatisticsEventArgs(Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs instance)
        {
            // The public parameterless constructor supplies a new SDK object, so a publicly built
            // instance starts with the SDK's default statistics.
            ExportStatisticsEventArgsInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportStatisticsEventArgs" /> class.
        /// </summary>
        public ExportStatisticsEventArgs() : this(new Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs())
        {
        }
        /// <summary>
        /// Destructor class.
        /// </summary>
        /// <remarks>
        /// The destructor is automatically called by .NET framework Garbage Collector
        /// <bold> This should not be called to dispose of an instance of the class. </bold>
        /// Call instead Dispose().
        /// </remarks>
        ~ExportStatisticsEventArgs()
        {
            // Only clears a reference, so it is harmless during finalization.
            Dispose(false);
        }

        #endregion

        #region Destructuring Methods

        /// <summary>
        /// Releases all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all unmanaged resources used by this instance of Bridge class and optionally
        /// <param name="disposing">TRUE to relase all resources, unmanaged and managed or FALSE to release unmanaged resources</param>
        /// <remark> If disposing is false, only the resources unman</remark>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // After this, every getter and setter throws NullReferenceException.
                ExportStatisticsEventArgsInstance = null;

                m_disposed = true;
            }
        }

        #endregion

    }

}
