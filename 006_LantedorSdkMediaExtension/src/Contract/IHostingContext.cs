using System;

using Lantedor.Sdk.BridgeGenerator.Attributes;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// Manages the life time of an <see cref="IMediaExtension"/> and propagate unhandled exception.
    /// </summary>
    [DontImplement]
    public interface IHostingContext
    {
        /// <summary>
        /// Gets the ID of the session.
        /// </summary>
        string SessionId { get; }

        #region Management methods

        /// <summary>
        /// Report exceptions that was not propagated.
        /// </summary>
        /// <param name="exception">The unhandled exception to propagate.</param>
        void RaiseUnhandledException(Exception exception);

        /// <summary>
        /// Request to load an instance of <see cref="IMediaExtension"/>.
        /// </summary>
        /// <param name="type">The type of interface requested.</param>
        /// <returns>The instance of the extension.</returns>
        IMediaExtension Load(Type type);

        /// <summary>
        /// Request to unload an instance of <see cref="IMediaExtension"/>.
        /// </summary>
        /// <param name="extension">The instance extension requested to be unloaded.</param>
        void Unload(IMediaExtension extension);

        /// <summary>
        /// Allows to send a custom message to the client.
        /// </summary>
        /// <param name="content">The content to propagate.</param>
        void PropagateCustomMessage(object content);

        #endregion
    }
}
