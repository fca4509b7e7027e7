// Stub (maker's library): namespaces that parts name in using lines without using any of their types;
// one empty placeholder type keeps each namespace in being.
namespace Lantedor.Platform.Common { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sentinel.Common.CardHolder { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sentinel.Common.Identification { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.Common.Data.Codeplug { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.Common.Data.Util { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.Common.Interfaces.DataStore { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.Common.Interfaces.Security { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.Common.Interfaces.User { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.Common.Report { internal static class NamespacePlaceholder { } }
namespace Lantedor.Synergis.DataStore { internal static class NamespacePlaceholder { } }
namespace Lantedor.VideoSurveillance.BusinessObjects { internal static class NamespacePlaceholder { } }
namespace Lantedor.VideoSurveillance.Routables { internal static class NamespacePlaceholder { } }
