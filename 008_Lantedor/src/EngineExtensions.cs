using Lantedor.Sdk.Bridge;

namespace Lantedor
{
    /// <summary>
    /// Extension methods for interface IEngine.
    /// </summary>
    internal static class EngineExtensions
    {
        /// <summary>
        /// Gets the ToBridge().
        /// </summary>
        /// <param name="instance">The instance to convert.</param>
        /// <returns>Equivalent instance.</returns>
        internal static Sdk.Bridge.Engine ToBridge(this Sdk.IEngine instance)
        {
            // Only the concrete Sdk.Engine is accepted, and other IEngine implementations throw
            // InvalidCastException. Each call makes a new bridge object.
            return new Sdk.Bridge.Engine((Sdk.Engine)instance);
        }
    }
}
