// Stand-in: keeps the namespace Lantedor.Sdk.Media in being for a caller that only names it in a using line.
namespace Lantedor.Sdk.Media { internal static class NamespacePlaceholder { } }
