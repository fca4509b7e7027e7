// Stub (maker's library): media namespaces that the omnp extension names in using lines without using any of
// their types; one empty placeholder type keeps each namespace in being.
namespace Lantedor.Media.Text { internal static class NamespacePlaceholder { } }
namespace Lantedor.Media.PlaybackManagers { internal static class NamespacePlaceholder { } }
namespace Lantedor.Media.ExternalServices { internal static class NamespacePlaceholder { } }
namespace Lantedor.Media.Engines.Player.Configuration { internal static class NamespacePlaceholder { } }
