/*
 * Exposes embedded images. One ResourceManager for this assembly's LANSAVEX.Properties.Resources
 * table is created on first use and reused, and Camera reads its entry through it on each access.
 */
using System.Drawing;
using System.Resources;

namespace LANSAVEX.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LANSAVEX.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap Camera
        {
            // A missing entry yields null rather than an exception.
            get { return (Bitmap)ResourceManager.GetObject("Camera"); }
        }
    }
}
