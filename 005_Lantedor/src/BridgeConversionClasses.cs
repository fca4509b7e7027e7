/*
 * Converts SDK media types between their bridge form and their internal form through pairs of
 * extension methods named ToInternal and ToBridge. Two patterns recur. Value-like types are
 * converted by a direct cast in both directions. Wrapper types are unwrapped by reading the bridge
 * object's instance property and wrapped by constructing a new bridge object around the internal
 * one, with null mapping to null both ways. Every method carries a BridgeConversionAttribute
 * naming source and target types, with the flag false on each ToInternal and true on each
 * ToBridge; no class keeps state, so calls can come in any order.
 */
using System.Windows;
using Lantedor.Sdk.Media.Bridge.Video;
using Lantedor.Sdk.Media.Video;

#region Global
namespace Lantedor {
    /// <summary>
    /// Cast-style pair: neither direction allocates or branches, so each call costs only the
    /// conversion the cast performs.
    /// </summary>
    internal static class ErrorCodeExtentions {
        /// <summary>
        /// Arguments give the source type first and the target second; the false flag marks the
        /// bridge-to-internal direction, as it does on every ToInternal in these classes.
        /// </summary>
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.ErrorCode), typeof(Lantedor.Sdk.Media.ErrorCode), false)]
        internal static Lantedor.Sdk.Media.ErrorCode ToInternal(this Lantedor.Sdk.Media.Bridge.ErrorCode instance) {
            // The value passes straight through with no lookup or range check here. If these are
            // enums, the numeric value carries over unchanged, so a member added on one side needs
            // the same number on the other to mean the same thing.
            return (Lantedor.Sdk.Media.ErrorCode)instance;
        }

        /// <summary>
        /// The same two types as above in swapped order, with the flag set to true for the
        /// internal-to-bridge direction.
        /// </summary>
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.ErrorCode), typeof(Lantedor.Sdk.Media.Bridge.ErrorCode), true)]
        internal static Lantedor.Sdk.Media.Bridge.ErrorCode ToBridge(this Lantedor.Sdk.Media.ErrorCode instance) {
            // Mirrors ToInternal, so a value cast one way and then back ends where it started
            // whenever the cast keeps the value unchanged.
            return (Lantedor.Sdk.Media.Bridge.ErrorCode)instance;
        }
    }
}
#endregion

#region Lantedor.Sdk.Media.Bridge
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair: the bridge object exposes the internal object it holds, so ToInternal
    /// unwraps it and ToBridge builds a new wrapper around it.
    /// </summary>
    internal static class ErrorDetailsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.ErrorDetails), typeof(Lantedor.Sdk.Media.ErrorDetails), false)]
        internal static Lantedor.Sdk.Media.ErrorDetails ToInternal(this Lantedor.Sdk.Media.Bridge.ErrorDetails instance) {
            // The == here is written against the bridge type, so any == operator that type defines
            // takes part in the test. A null bridge value yields null instead of failing on the
            // property read below.
            if (instance == null) {
                return null;
            }
            // Nothing is created in this method: the result is whatever the wrapper's property
            // holds, possibly null if the property itself is null.
            return instance.ErrorDetailsInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.ErrorDetails), typeof(Lantedor.Sdk.Media.Bridge.ErrorDetails), true)]
        internal static Lantedor.Sdk.Media.Bridge.ErrorDetails ToBridge(this Lantedor.Sdk.Media.ErrorDetails instance) {
            // Casting to object forces a plain reference comparison, so an == operator overloaded
            // on the internal type cannot change the outcome of the null test.
            if (((object)instance) == null) {
                return null;
            }
            // Each call allocates a new wrapper. Converting one internal object twice therefore
            // gives two distinct bridge references, and code comparing wrappers by reference will
            // not treat them as the same.
            return new Lantedor.Sdk.Media.Bridge.ErrorDetails(instance);
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Cast-style pair like the error code one, with no null handling and no allocation in either
    /// direction.
    /// </summary>
    internal static class EventCapabilitiesExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.EventCapabilities), typeof(Lantedor.Sdk.Media.EventCapabilities), false)]
        internal static Lantedor.Sdk.Media.EventCapabilities ToInternal(this Lantedor.Sdk.Media.Bridge.EventCapabilities instance) {
            // Any conversion rule lives in the cast itself; this method adds nothing to it.
            return (Lantedor.Sdk.Media.EventCapabilities)instance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.EventCapabilities), typeof(Lantedor.Sdk.Media.Bridge.EventCapabilities), true)]
        internal static Lantedor.Sdk.Media.Bridge.EventCapabilities ToBridge(this Lantedor.Sdk.Media.EventCapabilities instance) {
            return (Lantedor.Sdk.Media.Bridge.EventCapabilities)instance;
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Cast-style pair; the two methods are inverses only as far as the cast in each direction
    /// preserves the value.
    /// </summary>
    internal static class FeatureCapabilitiesExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.FeatureCapabilities), typeof(Lantedor.Sdk.Media.FeatureCapabilities), false)]
        internal static Lantedor.Sdk.Media.FeatureCapabilities ToInternal(this Lantedor.Sdk.Media.Bridge.FeatureCapabilities instance) {
            // Direct cast with no check of which values are valid on the target side.
            return (Lantedor.Sdk.Media.FeatureCapabilities)instance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.FeatureCapabilities), typeof(Lantedor.Sdk.Media.Bridge.FeatureCapabilities), true)]
        internal static Lantedor.Sdk.Media.Bridge.FeatureCapabilities ToBridge(this Lantedor.Sdk.Media.FeatureCapabilities instance) {
            return (Lantedor.Sdk.Media.Bridge.FeatureCapabilities)instance;
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair following the same null and wrapping rules as the error details
    /// conversions.
    /// </summary>
    internal static class FrameDecodedEventArgsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.FrameDecodedEventArgs), typeof(Lantedor.Sdk.Media.FrameDecodedEventArgs), false)]
        internal static Lantedor.Sdk.Media.FrameDecodedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.FrameDecodedEventArgs instance) {
            // Null in gives null out, so a handler passed a null bridge argument receives null
            // rather than an exception.
            if (instance == null) {
                return null;
            }
            return instance.FrameDecodedEventArgsInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.FrameDecodedEventArgs), typeof(Lantedor.Sdk.Media.Bridge.FrameDecodedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.FrameDecodedEventArgs ToBridge(this Lantedor.Sdk.Media.FrameDecodedEventArgs instance) {
            // Reference-only null test, unaffected by any overloaded equality on the internal
            // type.
            if (((object)instance) == null) {
                return null;
            }
            // A new wrapper per call, so each conversion of the same internal object gives a
            // separate bridge object.
            return new Lantedor.Sdk.Media.Bridge.FrameDecodedEventArgs(instance);
        }
    }
}
#endregion

#region Lantedor.Sdk.Media.Bridge.Export
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair. A null manager round-trips: ToBridge(null) returns null, and
    /// ToInternal(null) returns null in turn.
    /// </summary>
    internal static class FileCryptingManagerExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.FileCryptingManager), typeof(Lantedor.Sdk.Media.Export.FileCryptingManager), false)]
        internal static Lantedor.Sdk.Media.Export.FileCryptingManager ToInternal(this Lantedor.Sdk.Media.Bridge.Export.FileCryptingManager instance) {
            if (instance == null) {
                return null;
            }
            // Hands back the internal manager the wrapper exposes; no second manager is
            // constructed here.
            return instance.FileCryptingManagerInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.FileCryptingManager), typeof(Lantedor.Sdk.Media.Bridge.Export.FileCryptingManager), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.FileCryptingManager ToBridge(this Lantedor.Sdk.Media.Export.FileCryptingManager instance) {
            if (((object)instance) == null) {
                return null;
            }
            // The wrapper receives the caller's manager itself; nothing in this method copies it.
            return new Lantedor.Sdk.Media.Bridge.Export.FileCryptingManager(instance);
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair whose null checks mirror the other wrappers in this file.
    /// </summary>
    internal static class ExportEndedEventArgsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.ExportEndedEventArgs), typeof(Lantedor.Sdk.Media.Export.ExportEndedEventArgs), false)]
        internal static Lantedor.Sdk.Media.Export.ExportEndedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Export.ExportEndedEventArgs instance) {
            if (instance == null) {
                return null;
            }
            // Unwraps without copying, returning the property value as it stands.
            return instance.ExportEndedEventArgsInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.ExportEndedEventArgs), typeof(Lantedor.Sdk.Media.Bridge.Export.ExportEndedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.ExportEndedEventArgs ToBridge(this Lantedor.Sdk.Media.Export.ExportEndedEventArgs instance) {
            if (((object)instance) == null) {
                return null;
            }
            return new Lantedor.Sdk.Media.Bridge.Export.ExportEndedEventArgs(instance);
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Cast-style pair, so unlike the wrappers around it there is no null branch or allocation.
    /// </summary>
    internal static class ExporterCapabilitiesExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.ExporterCapabilities), typeof(Lantedor.Sdk.Media.Export.ExporterCapabilities), false)]
        internal static Lantedor.Sdk.Media.Export.ExporterCapabilities ToInternal(this Lantedor.Sdk.Media.Bridge.Export.ExporterCapabilities instance) {
            return (Lantedor.Sdk.Media.Export.ExporterCapabilities)instance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.ExporterCapabilities), typeof(Lantedor.Sdk.Media.Bridge.Export.ExporterCapabilities), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.ExporterCapabilities ToBridge(this Lantedor.Sdk.Media.Export.ExporterCapabilities instance) {
            return (Lantedor.Sdk.Media.Bridge.Export.ExporterCapabilities)instance;
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair; a null parameters object maps to null both ways.
    /// </summary>
    internal static class ExportParametersExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.ExportParameters), typeof(Lantedor.Sdk.Media.Export.ExportParameters), false)]
        internal static Lantedor.Sdk.Media.Export.ExportParameters ToInternal(this Lantedor.Sdk.Media.Bridge.Export.ExportParameters instance) {
            if (instance == null) {
                return null;
            }
            // The unwrapped result is the object the wrapper exposes, so changes made through it
            // are not made on a separate copy created here.
            return instance.ExportParametersInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.ExportParameters), typeof(Lantedor.Sdk.Media.Bridge.Export.ExportParameters), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.ExportParameters ToBridge(this Lantedor.Sdk.Media.Export.ExportParameters instance) {
            if (((object)instance) == null) {
                return null;
            }
            return new Lantedor.Sdk.Media.Bridge.Export.ExportParameters(instance);
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair following the same unwrap and wrap steps as the export ended arguments.
    /// </summary>
    internal static class ExportStatisticsEventArgsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs), typeof(Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs), false)]
        internal static Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs instance) {
            if (instance == null) {
                return null;
            }
            return instance.ExportStatisticsEventArgsInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs), typeof(Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs ToBridge(this Lantedor.Sdk.Media.Export.ExportStatisticsEventArgs instance) {
            // Reference comparison, so the null test ignores any equality operator the internal
            // type defines.
            if (((object)instance) == null) {
                return null;
            }
            return new Lantedor.Sdk.Media.Bridge.Export.ExportStatisticsEventArgs(instance);
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Cast-style pair; values cross in either direction through the cast alone.
    /// </summary>
    internal static class ExportResultsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.ExportResults), typeof(Lantedor.Sdk.Media.Export.ExportResults), false)]
        internal static Lantedor.Sdk.Media.Export.ExportResults ToInternal(this Lantedor.Sdk.Media.Bridge.Export.ExportResults instance) {
            return (Lantedor.Sdk.Media.Export.ExportResults)instance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.ExportResults), typeof(Lantedor.Sdk.Media.Bridge.Export.ExportResults), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.ExportResults ToBridge(this Lantedor.Sdk.Media.Export.ExportResults instance) {
            return (Lantedor.Sdk.Media.Bridge.Export.ExportResults)instance;
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair; a null argument in either direction gives null instead of an exception.
    /// </summary>
    internal static class ExportStartedEventArgsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs), typeof(Lantedor.Sdk.Media.Export.ExportStartedEventArgs), false)]
        internal static Lantedor.Sdk.Media.Export.ExportStartedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs instance) {
            if (instance == null) {
                return null;
            }
            return instance.ExportStartedEventArgsInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.ExportStartedEventArgs), typeof(Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs ToBridge(this Lantedor.Sdk.Media.Export.ExportStartedEventArgs instance) {
            if (((object)instance) == null) {
                return null;
            }
            // A new wrapper per call, so a repeated conversion does not return an earlier bridge
            // object.
            return new Lantedor.Sdk.Media.Bridge.Export.ExportStartedEventArgs(instance);
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Cast-style pair; each method is a single cast with no mapping table.
    /// </summary>
    internal static class ExportFormatExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.ExportFormat), typeof(Lantedor.Sdk.Media.Export.ExportFormat), false)]
        internal static Lantedor.Sdk.Media.Export.ExportFormat ToInternal(this Lantedor.Sdk.Media.Bridge.Export.ExportFormat instance) {
            return (Lantedor.Sdk.Media.Export.ExportFormat)instance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.ExportFormat), typeof(Lantedor.Sdk.Media.Bridge.Export.ExportFormat), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.ExportFormat ToBridge(this Lantedor.Sdk.Media.Export.ExportFormat instance) {
            return (Lantedor.Sdk.Media.Bridge.Export.ExportFormat)instance;
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair; null passes through in both directions.
    /// </summary>
    internal static class FileEncryptionResultExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Export.FileEncryptionResult), typeof(Lantedor.Sdk.Media.Export.FileEncryptionResult), false)]
        internal static Lantedor.Sdk.Media.Export.FileEncryptionResult ToInternal(this Lantedor.Sdk.Media.Bridge.Export.FileEncryptionResult instance) {
            if (instance == null) {
                return null;
            }
            return instance.FileEncryptionResultInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Export.FileEncryptionResult), typeof(Lantedor.Sdk.Media.Bridge.Export.FileEncryptionResult), true)]
        internal static Lantedor.Sdk.Media.Bridge.Export.FileEncryptionResult ToBridge(this Lantedor.Sdk.Media.Export.FileEncryptionResult instance) {
            if (((object)instance) == null) {
                return null;
            }
            // Wraps the caller's result object in a new bridge object on every call.
            return new Lantedor.Sdk.Media.Bridge.Export.FileEncryptionResult(instance);
        }
    }
}
#endregion

#region Lantedor.Sdk.Media.Bridge.Video
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair for the video namespace, with the same null and wrapping rules as the
    /// export ones.
    /// </summary>
    internal static class EncodingTypeChangedEventArgsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Video.EncodingTypeChangedEventArgs), typeof(Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs), false)]
        internal static Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Video.EncodingTypeChangedEventArgs instance) {
            if (instance == null) {
                return null;
            }
            // Unwraps to the internal event arguments object held by the wrapper.
            return instance.EncodingTypeChangedEventArgsInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs), typeof(Lantedor.Sdk.Media.Bridge.Video.EncodingTypeChangedEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Video.EncodingTypeChangedEventArgs ToBridge(this Lantedor.Sdk.Media.Video.EncodingTypeChangedEventArgs instance) {
            if (((object)instance) == null) {
                return null;
            }
            return new Lantedor.Sdk.Media.Bridge.Video.EncodingTypeChangedEventArgs(instance);
        }
    }
}
namespace Lantedor {
    /// <summary>
    /// Wrapper-style pair, and the last in this file. ToInternal tests null through the bridge
    /// type's ==, while ToBridge tests by reference only.
    /// </summary>
    internal static class ErrorEventArgsExtentions {
        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Bridge.Video.ErrorEventArgs), typeof(Lantedor.Sdk.Media.Video.ErrorEventArgs), false)]
        internal static Lantedor.Sdk.Media.Video.ErrorEventArgs ToInternal(this Lantedor.Sdk.Media.Bridge.Video.ErrorEventArgs instance) {
            if (instance == null) {
                return null;
            }
            return instance.ErrorEventArgsInstance;
        }

        [BridgeConversionAttribute(typeof(Lantedor.Sdk.Media.Video.ErrorEventArgs), typeof(Lantedor.Sdk.Media.Bridge.Video.ErrorEventArgs), true)]
        internal static Lantedor.Sdk.Media.Bridge.Video.ErrorEventArgs ToBridge(this Lantedor.Sdk.Media.Video.ErrorEventArgs instance) {
            if (((object)instance) == null) {
                return null;
            }
            // Each call wraps the internal arguments in a new bridge object, so identity is not
            // kept across repeated conversions.
            return new Lantedor.Sdk.Media.Bridge.Video.ErrorEventArgs(instance);
        }
    }
}
#endregion
