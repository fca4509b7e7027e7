// Stand-in: namespaces of the public SDK that the extension contract (007) and its adapters (008) name in using lines
// without using any of their types; one empty placeholder type keeps each namespace in being.
namespace Lantedor.Sdk.Bridge.Contract { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Bridge.Metadata { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Media.Bridge.Contract { internal static class NamespacePlaceholder { } }
