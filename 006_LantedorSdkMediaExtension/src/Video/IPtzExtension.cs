namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// This interface defines the basic behaviors for a Video.
    /// </summary>
    public interface IPtzExtension : IMediaExtension
    {
        /// <summary>
        /// Sends a command.
        /// </summary>
        /// <param name="commandType">Type of the command.</param>
        /// <param name="arg1">First integer argument.</param>
        /// <param name="arg2">Second integer argument.</param>
        void ControlPtz(PtzCommandType commandType, int arg1, int arg2);
    }
}
