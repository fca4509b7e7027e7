using System;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Priorities run from HighestPriority (1) to LowestPriority (254), so a smaller number means a
    /// stronger priority.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Number of PTZ commands
        /// </summary>
        public const int PtzCommandCount = 78;

        /// <summary>
        /// Default idle delay for a camera.
        /// </summary>
        public static readonly TimeSpan DefaultCameraIdleDelay = TimeSpan.FromSeconds(120);

        /// <summary>
        /// Default lock delay for a camera.
        /// </summary>
        public static readonly TimeSpan DefaultCameraLockDelay = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Highest possible priority.
        /// </summary>
        public const byte HighestPriority = 1;

        /// <summary>
        /// Lowest possible priority.
        /// </summary>
        public const byte LowestPriority = 254;
    }
}
