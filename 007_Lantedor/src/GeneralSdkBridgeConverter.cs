using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor
{
    /// <summary>
    /// A class used to convert all known types to bridge types as needed. Makes use of a  BridgeConversion attribute, along with static extension methods.
    /// </summary>
    internal static class GeneralSdkBridgeConverter
    {
        /// <summary>
        /// Keyed by the exact runtime input type; the first method found for a type wins and later
        /// duplicates are ignored.
        /// </summary>
        private static readonly Dictionary<Type, ConversionMethod> ToBridgeConverters = new Dictionary<Type, ConversionMethod>();
        private static readonly Dictionary<Type, ConversionMethod> ToInternalConverters = new Dictionary<Type, ConversionMethod>();

        static GeneralSdkBridgeConverter()
        {
            // Only this assembly is scanned, so conversion methods elsewhere are never registered.
            Assembly assembly = Assembly.GetExecutingAssembly();

            foreach (Type type in assembly.GetTypes())
            {
                // Only static non-public methods are scanned, which covers the internal extension
                // methods here.
                var methods = type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic);
                foreach (var method in methods)
                {
                    var attributes = method.GetCustomAttributes(typeof(BridgeConversionAttribute), false);
                    foreach (BridgeConversionAttribute attribute in attributes)
                    {
                        if (attribute.ToBridge)
                        {
                            // First registration wins, and the order depends on reflection
                            // enumeration, so two converters for one input type make the choice
                            // unpredictable.
                            if (!ToBridgeConverters.ContainsKey(attribute.InputType))
                            {
                                ToBridgeConverters.Add(attribute.InputType, new ConversionMethod(attribute, method));
                            }
                        }
                        else
                        {
                            if (!ToInternalConverters.ContainsKey(attribute.InputType))
                            {
                                ToInternalConverters.Add(attribute.InputType, new ConversionMethod(attribute, method));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries the convert (using reflection) the specified object to a bridge object. If it can't convert, it will return the original object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        internal static object TryConvertToBridge(object obj)
        {
            // Every failure, including a null obj throwing on GetType or an exception inside the
            // converter, is swallowed and obj is returned as given.
            try
            {
                ConversionMethod conversionMethod = null;
                // Lookup uses the exact runtime type, so a subclass of a registered type is not
                // converted.
                ToBridgeConverters.TryGetValue(obj.GetType(), out conversionMethod);

                if (conversionMethod != null)
                {
                    if (conversionMethod.Method.IsGenericMethod)
                    {
                        // Generic converters are closed over the attribute's output type before
                        // invoking.
                        var genericMethod = conversionMethod.Method.MakeGenericMethod(conversionMethod.Attribute.OutputType);
                        object output = genericMethod.Invoke(null, new[] { obj });
                        // A null result falls through to returning the original object rather than
                        // null.
                        if (output != null)
                            return output;
                    }
                    else
                    {
                        object output = conversionMethod.Method.Invoke(null, new[] { obj });

                        if (output != null)
                            return output;
                    }
                }
            }
            catch { }

            // Unconvertible inputs come back unchanged, so callers must check the result type if
            // they need a bridge object.
            return obj;
        }

        /// <summary>
        /// Tries the retrieve the bridge object's internal object (using reflection) if possible. Otherwise the object is returned as is.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        internal static object TryRetrieveInternalObject(object obj)
        {
            // Same behaviour as TryConvertToBridge: failures are swallowed and obj is returned
            // unchanged.
            try
            {
                ConversionMethod conversionMethod = null;
                ToInternalConverters.TryGetValue(obj.GetType(), out conversionMethod);

                if (conversionMethod != null)
                {
                    if (conversionMethod.Method.IsGenericMethod)
                    {
                        var genericMethod = conversionMethod.Method.MakeGenericMethod(conversionMethod.Attribute.OutputType);
                        object output = genericMethod.Invoke(null, new[] { obj });
                        if (output != null)
                            return output;
                    }
                    else
                    {
                        object output = conversionMethod.Method.Invoke(null, new[] { obj });
                        if (output != null)
                            return output;
                    }
                }
            }
            catch { }

            return obj;
        }

        /// <summary>
        /// Determines whether this class can convert the specified type.
        /// </summary>
        /// <typeparam name="TB">The type of the B.</typeparam>
        /// <typeparam name="TI">The type of the I.</typeparam>
        /// <returns></returns>
        internal static bool CanConvert<TB, TI>()
        {
            // True only when both directions are registered and each outputs the other type, e.g.
            // CanConvert<ExportRule_Bridge, ExportRule>.
            return (ToBridgeConverters.ContainsKey(typeof(TI))
                    && ToInternalConverters.ContainsKey(typeof(TB))
                    && ToBridgeConverters[typeof (TI)].Attribute.OutputType == typeof (TB)
                    && ToInternalConverters[typeof (TB)].Attribute.OutputType == typeof (TI));
        }

        /// <summary>
        /// Pairs the discovered method with its attribute so the output type is available for
        /// generic methods.
        /// </summary>
        internal class ConversionMethod
        {
            /// <summary>
            /// Gets the attribute.
            /// </summary>
            public BridgeConversionAttribute Attribute { get; private set; }
            /// <summary>
            /// Gets the method.
            /// </summary>
            public MethodInfo Method { get; private set; }

            public ConversionMethod(BridgeConversionAttribute attribute, MethodInfo method)
            {
                Attribute = attribute;
                Method = method;
            }
        }
    }
}
