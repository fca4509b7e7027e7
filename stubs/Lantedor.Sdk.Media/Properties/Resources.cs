// Stub (maker's library): internal media SDK resources; the blocked-camera image is a blank placeholder.
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Lantedor.Sdk.Media.Properties
{
    public class Resources
    {
        static ResourceManager s_resourceManager;

        internal Resources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get { return s_resourceManager ?? (s_resourceManager = new ResourceManager("Lantedor.Sdk.Media.Properties.Resources", typeof(Resources).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        public static Bitmap BlockedCamera
        {
            get { return new Bitmap(32, 32); }
        }
    }
}
