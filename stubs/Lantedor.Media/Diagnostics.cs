// Stub (maker's library): keeps the namespace Lantedor.Media.Diagnostics in being for a caller that only names it in a using line.
namespace Lantedor.Media.Diagnostics { internal static class NamespacePlaceholder { } }
