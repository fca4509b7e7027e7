namespace Lantedor.Sdk.Media.Bridge.Video
{
    /// <summary>
    ///     A list of known video encoding type.
    /// </summary>
    public enum EncodingType
    {
        /// <summary>
        ///     Not defined.
        /// </summary>
        None = 0,

        /// <summary>
        ///     Motion JPEG encoding.
        /// </summary>
        Mjpeg = 1,

        /// <summary>
        ///     MPEG-4 encoding.
        /// </summary>
        Mpeg4 = 2,

        /// <summary>
        ///     MPEG-4 AVC / H.264 encoding.
        /// </summary>
        H264 = 3,

        /// <summary>
        ///     SmartSight encoding.
        /// </summary>
        SmartSight = 4,

        /// <summary>
        ///     Bosch MPEG-4 encoding.
        /// </summary>
        /// <remarks>
        ///     Deprecated. Please use MarshalAs(MPEG-4) instead.
        /// </remarks>
        Bosch = 5,

        /// <summary>
        ///     Wavelet encoding.
        /// </summary>
        Wavelet = 6,

        /// <summary>
        ///     General Electric MPEG-4 encoding.
        /// </summary>
        /// <remarks>
        ///     Deprecated. Please use MarshalAs(MPEG-4) instead.
        /// </remarks>
        GeMpeg4 = 7,

        /// <summary>
        ///     JPEG2000 based mode
        /// </summary>
        Jpeg2000 = 8,

        /// <summary>
        ///     MPEG-2 encoding.
        /// </summary>
        Mpeg2 = 9,
    }    

    /// <summary>
    ///     The possible motion detection error codes.
    /// </summary>
    public enum MotionDetectionError
    {
        /// <summary>
        ///     No error occured.
        /// </summary>
        None = 0,

        /// <summary>
        ///     No motion data available
        /// </summary>
        NoMotionData = 1
    }

    /// <summary>
    ///     Used in IPlaybackInfo.GetStatus() and in the StateEvent arguments in IPlaybackInfo.IVideoAsset.State.
    /// </summary>    
    public enum PlaybackState
    {
        /// <summary>
        ///     Playback is stopped
        /// </summary>
        Stopped = 0,

        /// <summary>
        ///     Preparing playback, Beginner, buffering.
        /// </summary>
        Preparing = 1,

        /// <summary>
        ///     Playback playing
        /// </summary>
        Playing = 2,

        /// <summary>
        ///     Playback in pause
        /// </summary>
        Paused = 3,

        /// <summary>
        ///     Playback playing backwards
        /// </summary>
        Rewinding = 4,

        /// <summary>
        ///     Buffering
        /// </summary>
        Buffering = 5,

        /// <summary>
        ///     Seek time doesn't have any associated video sequence
        /// </summary>
        NoVideoSequenceAtCurrentTime = 6,

        /// <summary>
        ///     The beginning of the video sequence is reached
        /// </summary>
        BeginningOfSequenceReached = 7,

        /// <summary>
        ///     The end of the video sequence is reached
        /// </summary>
        EndOfSequenceReached = 8
    }
}
