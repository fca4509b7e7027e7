/*
 * Converts each of five SDK media types between its bridge-namespace wrapper and the internal type
 * it wraps, through one pair of extension methods per type. ToInternal unwraps by reading the
 * wrapper's instance property, while ToBridge builds a fresh wrapper around the internal object.
 * Both directions turn a null argument into null instead of throwing. Each method carries a
 * BridgeConversion attribute naming its source and target types, with the third argument false on
 * the unwrap direction and true on the wrap direction.
 */
#pragma warning disable 1591
using Lantedor.Sdk.Bridge;

namespace Lantedor
{
	/// <summary>
	/// Pairs the analog monitor controller with its bridge wrapper; the same unwrap-and-wrap
	/// pattern repeats unchanged in every class below.
	/// </summary>
	internal static class AnalogMonitorControllerExtentions
	{
		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorController), typeof(global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorController), false )]
		internal static global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorController ToInternal( this global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorController instance )
		{
			// Null passes straight through, so callers can convert optional values without
			// checking first.
			if( instance == null )
			{
				return null;
			}
			// Unwrapping hands back the object the wrapper already holds, so no new internal
			// object is created here.
			return instance.AnalogMonitorControllerInstance;
		}

		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorController), typeof(global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorController), true )]
		internal static global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorController ToBridge( this global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorController instance )
		{
			if( instance == null )
			{
				return null;
			}
			// A new wrapper is allocated on every call, so converting the same internal object
			// twice yields two distinct bridge objects that are not reference-equal.
			return new global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorController( instance );
		}
	}
}

namespace Lantedor
{
	/// <summary>
	/// Covers the factory type with the same two directions as the controller above.
	/// </summary>
	internal static class AnalogMonitorControllerFactoryExtentions
	{
		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorControllerFactory), typeof(global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorControllerFactory), false )]
		internal static global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorControllerFactory ToInternal( this global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorControllerFactory instance )
		{
			if( instance == null )
			{
				return null;
			}
			// Returns the held factory as is, not a copy made by this method.
			return instance.AnalogMonitorControllerFactoryInstance;
		}

		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorControllerFactory), typeof(global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorControllerFactory), true )]
		internal static global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorControllerFactory ToBridge( this global::Lantedor.Sdk.Media.AnalogMonitor.AnalogMonitorControllerFactory instance )
		{
			if( instance == null )
			{
				return null;
			}
			// As with the controller, each call builds a separate wrapper around the same factory.
			return new global::Lantedor.Sdk.Media.Bridge.AnalogMonitor.AnalogMonitorControllerFactory( instance );
		}
	}
}

namespace Lantedor
{
	internal static class AsfConversionConfigurationExtentions
	{
		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.Bridge.Export.AsfConversionConfiguration), typeof(global::Lantedor.Sdk.Media.Export.AsfConversionConfiguration), false )]
		internal static global::Lantedor.Sdk.Media.Export.AsfConversionConfiguration ToInternal( this global::Lantedor.Sdk.Media.Bridge.Export.AsfConversionConfiguration instance )
		{
			if( instance == null )
			{
				return null;
			}
			// The configuration comes back as the exact instance stored in the wrapper.
			return instance.AsfConversionConfigurationInstance;
		}

		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.Export.AsfConversionConfiguration), typeof(global::Lantedor.Sdk.Media.Bridge.Export.AsfConversionConfiguration), true )]
		internal static global::Lantedor.Sdk.Media.Bridge.Export.AsfConversionConfiguration ToBridge( this global::Lantedor.Sdk.Media.Export.AsfConversionConfiguration instance )
		{
			if( instance == null )
			{
				return null;
			}
			// Wrapping twice gives two bridge configurations over one internal object.
			return new global::Lantedor.Sdk.Media.Bridge.Export.AsfConversionConfiguration( instance );
		}
	}
}

namespace Lantedor
{
	internal static class AsfProfileExtentions
	{
		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.Bridge.Export.AsfProfile), typeof(global::Lantedor.Sdk.Media.Export.AsfProfile), false )]
		internal static global::Lantedor.Sdk.Media.Export.AsfProfile ToInternal( this global::Lantedor.Sdk.Media.Bridge.Export.AsfProfile instance )
		{
			if( instance == null )
			{
				return null;
			}
			// Returns the profile object held by the wrapper.
			return instance.AsfProfileInstance;
		}

		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.Export.AsfProfile), typeof(global::Lantedor.Sdk.Media.Bridge.Export.AsfProfile), true )]
		internal static global::Lantedor.Sdk.Media.Bridge.Export.AsfProfile ToBridge( this global::Lantedor.Sdk.Media.Export.AsfProfile instance )
		{
			if( instance == null )
			{
				return null;
			}
			// A fresh profile wrapper is made on each call.
			return new global::Lantedor.Sdk.Media.Bridge.Export.AsfProfile( instance );
		}
	}
}

namespace Lantedor
{
	internal static class AudioRecorderExtentions
	{
		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.Bridge.AudioRecorder), typeof(global::Lantedor.Sdk.Media.AudioRecorder), false )]
		internal static global::Lantedor.Sdk.Media.AudioRecorder ToInternal( this global::Lantedor.Sdk.Media.Bridge.AudioRecorder instance )
		{
			if( instance == null )
			{
				return null;
			}
			// Returns the recorder held by the bridge object.
			return instance.AudioRecorderInstance;
		}

		[BridgeConversion( typeof(global::Lantedor.Sdk.Media.AudioRecorder), typeof(global::Lantedor.Sdk.Media.Bridge.AudioRecorder), true )]
		internal static global::Lantedor.Sdk.Media.Bridge.AudioRecorder ToBridge( this global::Lantedor.Sdk.Media.AudioRecorder instance )
		{
			if( instance == null )
			{
				return null;
			}
			// Wraps the recorder in a new bridge object on every call.
			return new global::Lantedor.Sdk.Media.Bridge.AudioRecorder( instance );
		}
	}
}
#pragma warning restore 1591
