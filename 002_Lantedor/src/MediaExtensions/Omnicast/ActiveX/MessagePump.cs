namespace Lantedor.MediaExtensions.Omnicast.ActiveX
{
    using Lantedor.Media.Conversion.Asf;

    /// <summary>
    /// A simple wrapper around the <see cref="MTAThreadPush"/> class. It is used to synchronize access to the thread object.
    /// </summary>
    internal class MessagePump
    {
        private static MTAThreadPush s_instance;

        public static MTAThreadPush Instance
        {
            get
            {
                // There is no lock here, so two threads that reach this at the same time can each
                // create an instance. WaitForInitialization blocks until the thread is ready
                // before the instance is returned.
                if (s_instance == null)
                {
                    s_instance = new MTAThreadPush();
                    s_instance.WaitForInitialization();
                }

                return s_instance;
            }
        }
    }
}
