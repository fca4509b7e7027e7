// Stub (maker's library): internal media SDK RGB frame; Bitmap hands out a copy of the frame's bitmap.
using System;
using System.Drawing;

namespace Lantedor.Sdk.Media
{
    public class RgbDecodedFrame : IDisposable
    {
        Bitmap m_bitmap;

        public RgbDecodedFrame(Bitmap bitmap)
        {
            m_bitmap = bitmap;
        }

        public Bitmap Bitmap
        {
            get
            {
                if (m_bitmap == null) throw new ObjectDisposedException("RgbDecodedFrame");
                return new Bitmap(m_bitmap);
            }
        }

        public void Dispose()
        {
            if (m_bitmap != null) m_bitmap.Dispose();
            m_bitmap = null;
        }
    }
}
