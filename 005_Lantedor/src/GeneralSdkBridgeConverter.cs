/*
 * Builds two lookup tables of conversion methods by reflecting over the executing assembly once,
 * when the class is first used: one table wraps SDK objects in bridge types and the other unwraps
 * them. Callers pass any object, its exact runtime type selects a method, and the converted result
 * comes back. A missing method, a null result or any thrown exception returns the input object
 * unchanged, so these calls never surface a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lantedor
{
    internal static class GeneralSdkBridgeConverter
    {
        /// <summary>
        /// Pairs a registered method with the attribute that marked it, because the attribute's
        /// OutputType is needed to close generic methods at call time.
        /// </summary>
        internal class ConversionMethod
        {
            public BridgeConversionAttribute Attribute { get; private set; }

            public MethodInfo Method { get; private set; }

            public ConversionMethod(BridgeConversionAttribute attribute, MethodInfo method)
            {
                this.Attribute = attribute;
                this.Method = method;
            }
        }

        /// <summary>
        /// Keyed by the attribute's InputType; only the first method registered for a type is kept.
        /// </summary>
        static readonly Dictionary<Type, ConversionMethod> ToBridgeConverters = new Dictionary<Type, ConversionMethod>();
        static readonly Dictionary<Type, ConversionMethod> ToInternalConverters = new Dictionary<Type, ConversionMethod>();

        static GeneralSdkBridgeConverter()
        {
            var assembly = Assembly.GetExecutingAssembly();
            Type[] types;
            // If some types fail to load, the ones that did load are still scanned instead of the
            // whole scan failing.
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (var type in types)
            {
                // Only non-public static methods are searched, so a public method carrying the
                // attribute is never registered.
                foreach (var method in type.GetMethods(BindingFlags.NonPublic | BindingFlags.Static))
                {
                    var attributes = method.GetCustomAttributes(typeof(BridgeConversionAttribute), false);
                    foreach (BridgeConversionAttribute attribute in attributes)
                    {
                        if (attribute.ToBridge)
                        {
                            // A later method with the same input type is skipped silently, and
                            // which method counts as first depends on reflection order.
                            if(!ToBridgeConverters.ContainsKey(attribute.InputType))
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
        /// Lookup uses obj.GetType() exactly, so a subclass of a registered type is not converted;
        /// a null obj throws inside the try and comes back as null.
        /// </summary>
        internal static object TryConvertToBridge(this object obj)
        {
            try
            {
                
                ConversionMethod method = null;
                if(ToBridgeConverters.TryGetValue(obj.GetType(), out method))
                {
                    if (method.Method.IsGenericMethod)
                    {
                        // Generic converters are closed over the attribute's OutputType before
                        // they are invoked.
                        var genericMethod = method.Method.MakeGenericMethod(method.Attribute.OutputType);
                        var result = genericMethod.Invoke(null, new[] {obj});
                        if(result != null) return result;                    
                    }
                    else
                    {
                        var result = method.Method.Invoke(null, new[] { obj });
                        if(result != null) return result;    
                    }
                }

            }
            catch { }
            // Reached when no method matches, when the converter returns null, and after any
            // swallowed exception.
            return obj;
        }

        /// <summary>
        /// Follows the same steps as TryConvertToBridge but uses the unwrapping table; unlike that
        /// method, it is not an extension method.
        /// </summary>
        internal static object TryRetrieveInternalObject(object obj)
        {
            try
            {
                ConversionMethod method = null;
                if (ToInternalConverters.TryGetValue(obj.GetType(), out method))
                {
                    if (method.Method.IsGenericMethod)
                    {
                        var genericMethod = method.Method.MakeGenericMethod(method.Attribute.OutputType);
                        var result = genericMethod.Invoke(null, new[] { obj });
                        if(result != null) return result;                    
                    }
                    else
                    {
                        var result = method.Method.Invoke(null, new[] { obj });
                        if(result != null) return result;    
                    }
                }
            }
            catch { }
            return obj;
        }

        /// <summary>
        /// True only when TI is registered to wrap into TB and TB is registered to unwrap into TI,
        /// so both directions must exist and point at each other.
        /// </summary>
        internal static bool CanConvert<TB, TI>()
        {
            return ToBridgeConverters.ContainsKey(typeof(TI)) && ToInternalConverters.ContainsKey(typeof(TB)) && ToBridgeConverters[typeof(TI)].Attribute.OutputType == typeof(TB) && ToInternalConverters[typeof(TB)].Attribute.OutputType == typeof(TI);
        }
    }
}
