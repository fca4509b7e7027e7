// Stub (maker's library): picture helpers: crop, resize, and write a time stamp or a caption on an image.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Lantedor.Drawing
{
    public static class ImageExtensions
    {
        public static Bitmap Crop(this Bitmap bitmap, Rectangle area)
        {
            return bitmap.Clone(Rectangle.Intersect(area, new Rectangle(Point.Empty, bitmap.Size)), bitmap.PixelFormat);
        }

        public static Bitmap Resize(this Bitmap bitmap, Size size, InterpolationMode interpolationMode)
        {
            var result = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = interpolationMode;
                graphics.DrawImage(bitmap, 0, 0, size.Width, size.Height);
            }
            return result;
        }

        public static void WriteDateTime(this Image image, int x, int y, DateTime time)
        {
            WriteCustomText(image, x, y, time.ToString("yyyy-MM-dd HH:mm:ss"), false);
        }

        public static void WriteCustomText(this Image image, int x, int y, string text, bool bold)
        {
            using (Graphics graphics = Graphics.FromImage(image))
            using (var font = new Font(FontFamily.GenericSansSerif, 10, bold ? FontStyle.Bold : FontStyle.Regular))
            {
                graphics.DrawString(text, font, Brushes.White, x, y);
            }
        }
    }
}
