// A namespace of this extension that the video engine names in a using line without using any of its types.
namespace Lantedor.Media.Extensions.Omnicast.ProceduralCode
{
}
