// Stub (maker's library): what the media host hands to a factory with each engine request: the media token.
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Media
{
    public class MediaContext
    {
        public MediaContext(MediaToken token)
        {
            Token = token;
        }

        public MediaToken Token { get; private set; }
    }
}
