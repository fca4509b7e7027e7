// Stub (maker's library): directory-library namespaces that the omnp extension names in using lines without
// using any of their types; one empty placeholder type keeps each namespace in being.
namespace Lantedor.VideoSurveillance.Common { internal static class NamespacePlaceholder { } }
namespace Lantedor.VideoSurveillance.Common.Contracts.Entities { internal static class NamespacePlaceholder { } }
namespace Lantedor.VideoSurveillance.Extensions.Common { internal static class NamespacePlaceholder { } }
namespace Lantedor.VideoSurveillance.Extensions.PlayerWpf { internal static class NamespacePlaceholder { } }
namespace Lantedor.VideoSurveillance.Extensions.PlayerWpf.Engine { internal static class NamespacePlaceholder { } }
namespace Lantedor.Platform.Common.Diagnostics { internal static class NamespacePlaceholder { } }
namespace Lantedor.Platform.Common.Services.IServices { internal static class NamespacePlaceholder { } }
