namespace Lantedor.Sdk.Media.Extension.Implementation
{
    /// <summary>
    /// An internally used interface that is meant to help with converting types.
    /// </summary>
    /// <typeparam name="TInternal">An IClient type.</typeparam>
    /// <typeparam name="TBridge">A contract type.</typeparam>
    internal interface IBridgeable<out TInternal, out TBridge>
    {
        /// <summary>
        /// Gets instance bridge equivalent.
        /// </summary>
        /// <returns>Equivalent instance.</returns>
        TBridge ToBridge();

        /// <summary>
        /// Gets instance shell equivalent.
        /// </summary>
        /// <returns>Equivalent instance.</returns>
        TInternal ToInternal();
    }
}
