/*
 * Lazily creates one shared MTAThreadPush on first access to Instance and returns it afterwards;
 * GxVideoSupplier posts control Dispose calls to it with BeginInvoke.
 */
namespace Lantedor.Media.Extensions.Omnicast.ActiveX
{
    using Lantedor.Media.Conversion;

    /// <summary>
    /// An MTA thread used to marshal dispose calls.
    /// </summary>
    class MessagePump
    {
        static MTAThreadPush s_instance;

        public static MTAThreadPush Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new MTAThreadPush();
                    // Blocks until the push thread has initialized, so the creating caller gets an
                    // instance that is ready for BeginInvoke.
                    s_instance.WaitForInitialization();
                }
                return s_instance;
            }
        }
    }
}
