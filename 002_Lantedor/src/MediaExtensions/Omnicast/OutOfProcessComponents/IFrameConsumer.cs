using Lantedor.Codec.Video;
namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    /// <summary>
    /// Receives frames one at a time; live frames are flagged apart from recorded ones.
    /// </summary>
    internal interface IFrameConsumer
    {
        #region Methods

        /// <summary>
        /// Add the frame to be processed
        /// </summary>
        /// <param name="frame">The stand alone frame</param>
        /// <param name="isLiveFrame">Is live frame.</param>
        void AddFrame(StandAloneFrame frame, bool isLiveFrame);

        #endregion
    }
}
