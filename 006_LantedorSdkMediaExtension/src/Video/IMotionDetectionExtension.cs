using System;

using Lantedor.Sdk.Media.Video;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// This interface defines the basic behaviors for a Video.
    /// </summary>
    public interface IMotionDetectionExtension : IMediaExtension
    {
        /// <summary>
        /// Gets or sets the motion detection configuration.
        /// </summary>
        MotionDetectionConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets a value indicating if the motion detection is currently ON.
        /// </summary>
        bool IsMotionDetectionEnabled { get; }

        /// <summary>
        /// Called when the client requests for the motion detection to be enabled.
        /// </summary>
        void TurnOn();

        /// <summary>
        /// Called when the client requests for the motion detection to be disabled.
        /// </summary>
        void TurnOff();

        /// <summary>
        /// Occurs when a motion arises.
        /// </summary>
        event EventHandler<MotionMapEventArgs> MotionDetected;
    }
}
