using System;

namespace Lantedor
{
    /// <summary>
    /// An attribute that specifies that the marked method is a static extension method for a type conversion.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal class BridgeConversionAttribute : Attribute
    {
        /// <summary>
        /// Gets the input type.
        /// </summary>
        public Type InputType { get; private set; }
        /// <summary>
        /// Gets the output type.
        /// </summary>
        public Type OutputType { get; private set; }
        /// <summary>
        /// Gets a value indicating whether the method is used to convert from SDK to bridge, or using the opposite.
        /// </summary>
        public bool ToBridge { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BridgeConversionAttribute"/> class.
        /// </summary>
        /// <param name="inputType">Type of the input.</param>
        /// <param name="outputType">Type of the output.</param>
        /// <param name="toBridge">if set to <c>true</c> [to bridge].</param>
        public BridgeConversionAttribute(Type inputType, Type outputType, bool toBridge)
        {
            InputType = inputType;
            OutputType = outputType;
            ToBridge = toBridge;
        }
    }
}
