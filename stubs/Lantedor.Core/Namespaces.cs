// Stub (maker's library): namespaces that parts name in using lines without using any of their types;
// one empty placeholder type keeps each namespace in being.
namespace Lantedor.Diagnostics { internal static class NamespacePlaceholder { } }
namespace Lantedor.Diagnostics.Tracing { internal static class NamespacePlaceholder { } }
namespace Lantedor.Diagnostics.Logging.Core { internal static class NamespacePlaceholder { } }
namespace Lantedor.Diagnostics.Logging.Core.Handlers { internal static class NamespacePlaceholder { } }
namespace Lantedor.Root.Shared { internal static class NamespacePlaceholder { } }
