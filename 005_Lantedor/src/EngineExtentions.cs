namespace Lantedor
{
    /// <summary>
    /// Unwraps the public SDK engine to the internal engine it holds; null stays null.
    /// </summary>
    internal static class EngineExtentions
    {
        #region Conversion

        [BridgeConversion(typeof(Lantedor.Sdk.Bridge.Engine), typeof(Lantedor.Sdk.Engine), false)]
        internal static Lantedor.Sdk.Engine ToInternal(this Lantedor.Sdk.Bridge.Engine instance)
        {
            return instance == null ? null : instance.EngineInstance;
        }

        /// <summary>
        /// An engine given through its interface is unwrapped when it is the public SDK engine;
        /// any other implementation has no internal engine, and gives null.
        /// </summary>
        internal static Lantedor.Sdk.IEngine ToInternal(this Lantedor.Sdk.Bridge.IEngine instance)
        {
            return (instance as Lantedor.Sdk.Bridge.Engine).ToInternal();
        }

        #endregion
    }
}
