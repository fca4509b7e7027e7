// Stub (maker's library): the file formats the media host exports to.
namespace Lantedor.Media.Export
{
    public enum ExportFormat
    {
        G64,
        Native,
    }
}
