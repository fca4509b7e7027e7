namespace Lantedor.Sdk.Media.Extension.Implementation
{
    /// <summary>
    /// An internally used interface that is meant to help to shorten long use TypeNames.
    /// </summary>
    /// <typeparam name="TInternal">An IClient type.</typeparam>
    internal interface IToInternalable<out TInternal>
    {
        /// <summary>
        /// Gets instance shell equivalent.
        /// </summary>
        /// <returns>Equivalent instance.</returns>
        TInternal ToInternal();
    }
}
