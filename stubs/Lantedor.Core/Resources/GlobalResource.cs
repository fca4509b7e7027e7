// Stub (maker's library): the product's texts by number, formatted with their arguments. The maker's text
// table is not here, so a text is its number followed by its arguments.
namespace Lantedor.Resources
{
    public class GlobalResource
    {
        public static GlobalResource Language { get; } = new GlobalResource();

        public string Get(int id, params object[] args)
        {
            return string.Format("#{0} {1}", id, string.Join(" ", args));
        }
    }
}
