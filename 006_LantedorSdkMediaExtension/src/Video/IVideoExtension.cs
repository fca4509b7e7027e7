using System;

using Lantedor.Sdk.Media.Video;

using ErrorEventArgs=Lantedor.Sdk.Media.Video.ErrorEventArgs;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// This interface defines the basic behaviors for a Video.
    /// </summary>
    public interface IVideoExtension : IMediaExtension
    {
        /// <summary>        
        /// Called by the host after extension has been created.        
        /// </summary>
        /// <param name="initializationParameters">Parameters used for initializing the extension</param>
        bool Initialize(InitializationParameters initializationParameters);

        /// <summary>
        /// Notified when an error or an exception occurs.
        /// </summary>
        event EventHandler<ErrorEventArgs> ErrorOccured;

        /// <summary>
        /// Notified when the control must be re-initialized.
        /// </summary>
        event EventHandler Reinitialize;
    }
}
