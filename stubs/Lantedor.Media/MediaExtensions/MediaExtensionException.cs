// Stub (maker's library): the error a media extension plug-in raises to the media host.
using System;

namespace Lantedor.Media.MediaExtensions
{
    [Serializable]
    public class MediaExtensionException : Exception
    {
        public MediaExtensionException(string message)
            : base(message)
        {
        }
    }
}
