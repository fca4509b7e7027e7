// Stub (maker's library): internal media SDK size of a media.
using System.Windows;

namespace Lantedor.Sdk.Media.Video
{
    public class MediaSize
    {
        readonly Size m_size;

        public MediaSize(Size size)
        {
            m_size = size;
        }

        public Size GetSize()
        {
            return m_size;
        }
    }
}
