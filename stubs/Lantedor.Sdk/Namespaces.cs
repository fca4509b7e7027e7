// Stand-in: namespaces of the maker's SDK (and of a generated info library) that the program names in
// using lines without using any of their types; one empty placeholder type keeps each namespace in being.
namespace Lantedor.Sdk.Entities { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Entities.VideoUnit { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Events { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Exceptions { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Queries { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Solutions { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Policy.Data { internal static class NamespacePlaceholder { } }
namespace S4SGenCode.InfoLibrary { internal static class NamespacePlaceholder { } }
