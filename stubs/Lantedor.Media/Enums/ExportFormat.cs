// Stub (maker's library): the file formats the media host exports to.
namespace Lantedor.Media.Enums
{
    public enum ExportFormat
    {
        G64,
        Native,
    }
}
