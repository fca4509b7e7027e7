// Stub (maker's library): namespaces that parts name in using lines without using any of their types;
// one empty placeholder type keeps each namespace in being.
namespace Lantedor.Sentinel.Common.Config.Enumerations { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sentinel.Common.Media.CodecPlugins.Deinterlace { internal static class NamespacePlaceholder { } }
