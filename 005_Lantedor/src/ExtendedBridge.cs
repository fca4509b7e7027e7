namespace Lantedor
{
    using Sdk.Media.Bridge.Ptz;
    using Sdk.Media.Bridge;
    using Sdk.Media.Bridge.Video;
    using Sdk.Media.Bridge.Properties;

    /// <summary>
    /// Extensions methods for PtzNormalizedCoordinates.
    /// </summary>
    internal static class PtzNormalizedCoordinatesExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(PtzNormalizedCoordinates), typeof(Sdk.Media.Ptz.PtzNormalizedCoordinates))]
        internal static Sdk.Media.Ptz.PtzNormalizedCoordinates ToInternal(this PtzNormalizedCoordinates instance)
        {
            // A null wrapper maps to null rather than throwing, so optional arguments can be
            // passed straight through the conversion.
            if (instance == null)
            {
                return null;
            }

            // The wrapper's stored internal object is returned, not a copy, so changes through
            // either side affect the same coordinates.
            return instance.PtzNormalizedCoordinatesInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Ptz.PtzNormalizedCoordinates), typeof(PtzNormalizedCoordinates), true)]
        internal static PtzNormalizedCoordinates ToBridge(this Sdk.Media.Ptz.PtzNormalizedCoordinates instance)
        {
            // A new wrapper is made on every call, so reference equality between bridged results
            // of the same internal object never holds.
            return instance == null ? null : new PtzNormalizedCoordinates(instance);
        }
    }

    /// <summary>
    /// Extensions methods for PtzNormalizedCoordinatesEventArgs.
    /// </summary>
    internal static class PtzNormalizedCoordinatesEventArgsExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(PtzNormalizedCoordinatesEventArgs), typeof(Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs))]
        internal static Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs ToInternal(this PtzNormalizedCoordinatesEventArgs instance)
        {
            // A null wrapper maps to null, keeping the conversion usable for optional event data.
            if (instance == null)
            {
                return null;
            }

            // The stored internal event args are returned directly, so no copy is made.
            return instance.PtzNormalizedCoordinatesEventArgsInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs), typeof(PtzNormalizedCoordinatesEventArgs), true)]
        internal static PtzNormalizedCoordinatesEventArgs ToBridge(this Sdk.Media.Ptz.PtzNormalizedCoordinatesEventArgs instance)
        {
            // Each call wraps the internal event args in a fresh public object.
            return instance == null ? null : new PtzNormalizedCoordinatesEventArgs(instance);
        }
    }

    namespace Sdk.Media.Bridge
    {
        /// <summary>
        /// Exception throws when there's a Lantedor.Sdk.Media exception.
        /// </summary>
        public class SdkMediaException : System.Exception
        {
            /// <summary>
            /// Gets or sets the instance of the SdkMediaException being bridged.
            /// </summary>
            protected internal Sdk.Media.SdkMediaException SdkMediaExceptionInstance { get; protected set; }

            /// <summary>
            /// Gets the error code.
            /// </summary>
            /// <returns>The error code identifying the SdkMediaException.</returns>
            public SdkMediaError ErrorCode
            {
                get
                {
                    try
                    {
                        // Reading the error code goes through the wrapped internal exception. The
                        // bridged code is a direct numeric cast of the internal value, so no
                        // lookup is involved.
                        return Lantedor.SdkMediaErrorExtentions.ToBridge(SdkMediaExceptionInstance.ErrorCode);
                    }
                    catch (Lantedor.Sdk.SdkException e)
                    {
                        // An internal SDK exception raised while reading the code is rethrown as
                        // the public bridge SdkException wrapping it, so callers only ever see
                        // public exception types from this property.
                        throw new Lantedor.Sdk.Bridge.SdkException(e);
                    }
                }
            }

            /// <exclude/>
            internal SdkMediaException()
            {
            }

            /// <exclude/>
            internal SdkMediaException(Sdk.Media.SdkMediaException instance)
                : base(instance == null ? null : instance.Message, instance == null ? null : instance.InnerException)
            {
                // Every public constructor funnels into this one, so the wrapped instance is set
                // once at construction. The parameterless constructor leaves it null, and reading
                // ErrorCode on such an object would then fail.
                SdkMediaExceptionInstance = instance;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="SdkMediaException"/> class
            /// with a specified error message, error code and a reference to the inner exception that is the cause of this exception.
            /// </summary>
            /// <param name="errorCode">The error code which identifies the exception.</param>
            /// <param name="message">Message that describes the error.</param>
            /// <param name="innerException">The exception that is the cause of the current exception.</param>
            public SdkMediaException(SdkMediaError errorCode, string message, System.Exception innerException)
                : this(new Sdk.Media.SdkMediaException(Lantedor.SdkMediaErrorExtentions.ToInternal(errorCode), message, innerException))
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="SdkMediaException"/> class
            /// with a reference to the inner exception that is the cause of this exception
            /// </summary>
            /// <param name="errorCode">The error code which identifies the exception.</param>
            /// <param name="innerException">The exception that is the cause of the current exception.</param>
            public SdkMediaException(SdkMediaError errorCode, System.Exception innerException)
                : this(new Sdk.Media.SdkMediaException(Lantedor.SdkMediaErrorExtentions.ToInternal(errorCode), innerException))
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="SdkMediaException"/> class with the specified error code.
            /// </summary>
            /// <param name="errorCode">The error code which identifies the exception.</param>
            public SdkMediaException(SdkMediaError errorCode)
                : this(new Sdk.Media.SdkMediaException(Lantedor.SdkMediaErrorExtentions.ToInternal(errorCode)))
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="SdkMediaException"/> class with a specified error message and error code.
            /// </summary>
            /// <param name="errorCode">The error code which identifies the exception.</param>
            /// <param name="message">Message that describes the error.</param>
            public SdkMediaException(SdkMediaError errorCode, string message)
                : this(new Sdk.Media.SdkMediaException(Lantedor.SdkMediaErrorExtentions.ToInternal(errorCode), message))
            {
            }
        }
    }

    /// <summary>
    /// Extensions methods for SdkMediaException.
    /// </summary>
    internal static class SdkMediaExceptionExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(SdkMediaException), typeof(Sdk.Media.SdkMediaException))]
        internal static Sdk.Media.SdkMediaException ToInternal(this SdkMediaException instance)
        {
            // No new object is built here. The internal exception held by the wrapper is returned
            // as is, so a round trip through ToBridge and ToInternal gives back the same internal
            // instance.
            return instance == null ? null : instance.SdkMediaExceptionInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.SdkMediaException), typeof(SdkMediaException), true)]
        internal static SdkMediaException ToBridge(this Sdk.Media.SdkMediaException instance)
        {
            // Each call builds a new wrapper, so two bridges of the same internal exception are
            // distinct objects even though they share one internal instance.
            return instance == null ? null : new SdkMediaException(instance);
        }
    }

    /// <summary>
    /// Extensions methods for SdkMediaError.
    /// </summary>
    internal static class SdkMediaErrorExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(SdkMediaError), typeof(Sdk.Media.SdkMediaError))]
        internal static Sdk.Media.SdkMediaError ToInternal(this SdkMediaError instance)
        {
            // The value is cast by its underlying number, not matched by name. Both enums must
            // keep the same numeric values for every member. A value with no member on the other
            // side still converts without error and keeps its number.
            return (Sdk.Media.SdkMediaError)instance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.SdkMediaError), typeof(SdkMediaError), true)]
        internal static SdkMediaError ToBridge(this Sdk.Media.SdkMediaError instance)
        {
            // This is the reverse numeric cast, with the same rule as ToInternal: the public and
            // internal members must share their numbers or error codes will be misreported.
            return (SdkMediaError)instance;
        }
    }

    /// <summary>
    /// Extensions methods for RtpPacketsLostRefreshedEventArgs.
    /// </summary>
    internal static class RtpPacketsLostRefreshedEventArgsExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(RtpPacketsLostRefreshedEventArgs), typeof(Sdk.Media.RtpPacketsLostRefreshedEventArgs))]
        internal static Sdk.Media.RtpPacketsLostRefreshedEventArgs ToInternal(this RtpPacketsLostRefreshedEventArgs instance)
        {
            // A null wrapper yields null. Otherwise the wrapped internal event args are returned
            // unchanged.
            return instance == null ? null : instance.RtpPacketsLostRefreshedEventArgsInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.RtpPacketsLostRefreshedEventArgs), typeof(RtpPacketsLostRefreshedEventArgs), true)]
        internal static RtpPacketsLostRefreshedEventArgs ToBridge(this Sdk.Media.RtpPacketsLostRefreshedEventArgs instance)
        {
            // A new public wrapper is created around the internal event args on each call.
            return instance == null ? null : new RtpPacketsLostRefreshedEventArgs(instance);
        }
    }

    /// <summary>
    /// Extensions methods for StartedSinceRefreshedEventArgs.
    /// </summary>
    internal static class StartedSinceRefreshedEventArgsExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(StartedSinceRefreshedEventArgs), typeof(Sdk.Media.StartedSinceRefreshedEventArgs))]
        internal static Sdk.Media.StartedSinceRefreshedEventArgs ToInternal(this StartedSinceRefreshedEventArgs instance)
        {
            // A null wrapper yields null. Otherwise the stored internal instance is handed back.
            return instance == null ? null : instance.StartedSinceRefreshedEventArgsInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.StartedSinceRefreshedEventArgs), typeof(StartedSinceRefreshedEventArgs), true)]
        internal static StartedSinceRefreshedEventArgs ToBridge(this Sdk.Media.StartedSinceRefreshedEventArgs instance)
        {
            // Each conversion produces a new wrapper around the same internal instance.
            return instance == null ? null : new StartedSinceRefreshedEventArgs(instance);
        }
    }

    /// <summary>
    /// Extensions methods for SnapshotParameters.
    /// </summary>
    internal static class SnapshotParametersExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Bridge.Video.SnapshotParameters), typeof(Sdk.Media.Video.SnapshotParameters))]
        internal static Sdk.Media.Video.SnapshotParameters ToInternal(this Sdk.Media.Bridge.Video.SnapshotParameters instance)
        {
            // A null wrapper yields null. Otherwise the stored internal snapshot settings are
            // returned, so edits made through the wrapper are the ones the internal side sees.
            return instance == null ? null : instance.SnapshotParametersInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Video.SnapshotParameters), typeof(Sdk.Media.Bridge.Video.SnapshotParameters), true)]
        internal static Sdk.Media.Bridge.Video.SnapshotParameters ToBridge(this Sdk.Media.Video.SnapshotParameters instance)
        {
            // A fresh public wrapper is built around the internal snapshot settings on each call.
            return instance == null ? null : new Sdk.Media.Bridge.Video.SnapshotParameters(instance);
        }
    }

    /// <summary>
    /// Extensions methods for Resources.
    /// </summary>
    internal static class ResourcesExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Bridge.Properties.Resources), typeof(Sdk.Media.Properties.Resources))]
        internal static Sdk.Media.Properties.Resources ToInternal(this Sdk.Media.Bridge.Properties.Resources instance)
        {
            // A null wrapper yields null. Otherwise the stored internal resources object is
            // returned.
            return instance == null ? null : instance.ResourcesInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Properties.Resources), typeof(Sdk.Media.Bridge.Properties.Resources), true)]
        internal static Sdk.Media.Bridge.Properties.Resources ToBridge(this Sdk.Media.Properties.Resources instance)
        {
            // A new wrapper is built on each call around the same internal resources object.
            return instance == null ? null : new Sdk.Media.Bridge.Properties.Resources(instance);
        }
    }

    /// <summary>
    /// Extensions methods for StatisticsCapabilities.
    /// </summary>
    internal static class StatisticsCapabilitiesExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Bridge.StatisticsCapabilities), typeof(Sdk.Media.StatisticsCapabilities))]
        internal static Sdk.Media.StatisticsCapabilities ToInternal(this Sdk.Media.Bridge.StatisticsCapabilities instance)
        {
            // This is a plain numeric enum cast, so the public and internal StatisticsCapabilities
            // must keep matching underlying values. Combined flag values pass through unchanged
            // only if the bit positions line up.
            return (Sdk.Media.StatisticsCapabilities)instance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.StatisticsCapabilities), typeof(Sdk.Media.Bridge.StatisticsCapabilities), true)]
        internal static Sdk.Media.Bridge.StatisticsCapabilities ToBridge(this Sdk.Media.StatisticsCapabilities instance)
        {
            // The reverse cast relies on the same matching of underlying values as ToInternal.
            return (Sdk.Media.Bridge.StatisticsCapabilities)instance;
        }
    }

    /// <summary>
    /// Extensions methods for RgbDecodedFrame.
    /// </summary>
    internal static class RgbDecodedFrameExtentions
    {
        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.Bridge.RgbDecodedFrame), typeof(Sdk.Media.RgbDecodedFrame))]
        internal static Sdk.Media.RgbDecodedFrame ToInternal(this Sdk.Media.Bridge.RgbDecodedFrame instance)
        {
            // A null wrapper yields null. Otherwise the wrapped internal frame is returned as is,
            // so frame data is not duplicated by this conversion.
            return instance == null ? null : instance.RgbDecodedFrameInstance;
        }

        /// <exclude/>
        [BridgeConversion(typeof(Sdk.Media.RgbDecodedFrame), typeof(Sdk.Media.Bridge.RgbDecodedFrame), true)]
        internal static Sdk.Media.Bridge.RgbDecodedFrame ToBridge(this Sdk.Media.RgbDecodedFrame instance)
        {
            // Each call wraps the internal frame in a new public object that refers to the same
            // internal frame.
            return instance == null ? null : new Sdk.Media.Bridge.RgbDecodedFrame(instance);
        }
    }
}
