using System;
using Lantedor.Sdk.Media;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    /// <summary>
    /// A set of parameters that must be passed when requesting a snap shot from the stream
    /// controller using the <see cref="VideoStreamSession.DecodeSnapshot(SnapshotParameters)"/> method.
    /// This type cannot be used directly, you have to use the derived classes <see
    /// cref="GenericVideoSnapshotParameters"/> for generic video and <see
    /// cref="AudioVisualVideoSnapshotParameters"/> for audio visual source.
    /// </summary>
    public class SnapshotParameters : IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so the clearing step runs only once.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Gets or sets the SnapshotParameters instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Video.SnapshotParameters SnapshotParametersInstance { get; protected set; }

        /// <summary>
        /// Defines the text to be added in the snapshot.
        /// </summary>
        ///
        /// <value>
        /// The additional text.
        /// </value>
        ///
        /// <remarks>
        /// This property can only be set if the <see cref="ApplyDigitalZoom"/> is false. If you do
        /// not set it, the default date of the camera snap shot will be added on the snapshot.
        /// </remarks>
        public string AdditionalText
        {
            get
            {
                try
                {
                    // When left unset, the remarks say the camera snapshot date is written
                    // instead.
                    return this.SnapshotParametersInstance.AdditionalText;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    // The documented rule that this may only be set when ApplyDigitalZoom is false
                    // is not checked here; the wrapped setter decides whether to reject the value.
                    this.SnapshotParametersInstance.AdditionalText = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Defines if the decoded snapshot should be cropped according to the current specified
        /// digital zoom rectangle.<para>This property only exist for types for which the digital
        /// zoom is valid.</para>
        /// </summary>
        ///
        /// <value>
        /// true if to apply digital zoom, false if not.
        /// </value>
        public bool ApplyDigitalZoom
        {
            get
            {
                try
                {
                    // Read-only in this wrapper. The bool constructor fixes it; for the size
                    // constructor, it is whatever the wrapped object defaults to.
                    return this.SnapshotParametersInstance.ApplyDigitalZoom;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the height of the output.
        /// </summary>
        ///
        /// <value>
        /// The height of the output.
        /// </value>
        ///
        /// <remarks>
        /// This can not be modified, but can be set explicitly using a specific constructor. It
        /// will default to the original height of the snapshot.
        /// </remarks>
        public int? OutputHeight
        {
            get
            {
                try
                {
                    // Nullable. With no explicit size, the remarks say it defaults to the
                    // snapshot's original height. Only the (width, height) constructor passes a
                    // height through.
                    return this.SnapshotParametersInstance.OutputHeight;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the width of the output.
        /// </summary>
        ///
        /// <value>
        /// The width of the output.
        /// </value>
        ///
        /// <remarks>
        /// This can not be modified, but can be set explicitly using a specific constructor. It
        /// will default to the original width of the snapshot.
        /// </remarks>
        public int? OutputWidth
        {
            get
            {
                try
                {
                    // Fixed at construction: new SnapshotParameters(640, 480) gives OutputWidth
                    // 640 and OutputHeight 480. Zero or negative sizes are not checked in this
                    // layer.
                    return this.SnapshotParametersInstance.OutputWidth;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to write date time.
        /// </summary>
        ///
        /// <value>
        /// true if write date time, false if not.
        /// </value>
        ///
        /// <remarks>
        /// This property can only be set if the <see cref="ApplyDigitalZoom"/> is false. If you do
        /// not set it, the default date of the camera snap shot will be added on the snapshot.
        /// </remarks>
        public bool WriteDateTime
        {
            get
            {
                try
                {
                    return this.SnapshotParametersInstance.WriteDateTime;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    // The same ApplyDigitalZoom restriction as AdditionalText applies, and this
                    // layer does not check it either.
                    this.SnapshotParametersInstance.WriteDateTime = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.Video.SnapshotParameters instance from a
        /// Lantedor.Sdk.Media.Video.SnapshotParameters instance.
        /// </summary>
        internal SnapshotParameters()
        {
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.Video.SnapshotParameters instance from a
        /// Lantedor.Sdk.Media.Video.SnapshotParameters instance.
        /// </summary>
        internal SnapshotParameters(Lantedor.Sdk.Media.Video.SnapshotParameters instance)
        {
            // The internal parameterless constructor leaves this null, so every property throws
            // NullReferenceException until it is set through the protected setter.
            this.SnapshotParametersInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the SnapshotParameters class.
        /// </summary>
        ///
        /// <param name="outputWidth">
        /// Width of the output.
        /// </param>
        /// <param name="outputHeight">
        /// Height of the output.
        /// </param>
        public SnapshotParameters(int outputWidth, int outputHeight)
            : this(new Lantedor.Sdk.Media.Video.SnapshotParameters(outputWidth, outputHeight))
        {
        }

        /// <summary>
        /// Initializes a new instance of the SnapshotParameters class.
        /// </summary>
        ///
        /// <param name="applyDigitalZoom">
        /// true if to apply digital zoom, false if not.
        /// </param>
        public SnapshotParameters(bool applyDigitalZoom)
            : this(new Lantedor.Sdk.Media.Video.SnapshotParameters(applyDigitalZoom))
        {
        }

        /// <summary>
        /// Finalizes an instance of the SnapshotParameters class.
        /// </summary>
        ~SnapshotParameters()
        {
            // Runs only if Dispose was never called; it clears the reference without disposing the
            // wrapped parameters.
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this SnapshotParameters.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        ///
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.m_disposed == false)
            {
                // Drops the reference only. Any later property access throws
                // NullReferenceException rather than the bridge exception.
                this.SnapshotParametersInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
