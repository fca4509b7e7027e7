// Stub (maker's library): what the media host hands to a factory with each engine request: the media token.
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Media
{
    public class MediaContext
    {
        public MediaContext(MediaToken token)
        {
            Token = token;
            Number = System.Threading.Interlocked.Increment(ref s_lastNumber);
        }

        private static int s_lastNumber;

        /// <summary>Number of the context, unique in the process.</summary>
        public int Number { get; private set; }

        public MediaToken Token { get; private set; }
    }
}
