// Stub (maker's library): namespaces that parts name in using lines without using any of their types;
// one empty placeholder type keeps each namespace in being.
namespace Lantedor.Media.Common { internal static class NamespacePlaceholder { } }
namespace Lantedor.Media.Core.Session { internal static class NamespacePlaceholder { } }
namespace Lantedor.Layla.IO { internal static class NamespacePlaceholder { } }
