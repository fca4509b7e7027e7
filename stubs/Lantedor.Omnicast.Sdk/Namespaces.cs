// Stand-in (device): vendor SDK namespaces that the extension names in using lines without using any of their
// types; one empty placeholder type keeps each namespace in being.
namespace Lantedor.Omnicast.Sdk.Advanced { internal static class NamespacePlaceholder { } }
namespace Lantedor.Omnicast.Sdk.Client { internal static class NamespacePlaceholder { } }
namespace Lantedor.Omnicast.Sdk.Errors { internal static class NamespacePlaceholder { } }
