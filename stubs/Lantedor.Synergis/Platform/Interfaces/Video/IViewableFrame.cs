// Stub (maker's library): a decoded video frame that can be shown.
using System.Drawing;

namespace Lantedor.Platform.Interfaces.Video
{
    public interface IViewableFrame
    {
        Size Size { get; }
    }
}
