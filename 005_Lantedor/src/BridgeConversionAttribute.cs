/*
 * Marks a method as a bridge conversion, recording its source type, its target type and whether it
 * converts toward the bridge type. One method may carry several.
 */
using System;
using Lantedor.Sdk.Media.Video;

namespace Lantedor
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal class BridgeConversionAttribute : Attribute
    {
        public Type InputType { get; private set; }
        public Type OutputType { get; private set; }
        public bool ToBridge { get; private set; }

        public BridgeConversionAttribute(Type inputType, Type outputType, bool toBridge = false)
        {
            this.InputType = inputType;
            this.OutputType = outputType;
            this.ToBridge = toBridge;
        }
    }
}
