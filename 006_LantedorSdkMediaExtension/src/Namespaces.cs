// Namespaces of this part that files name in using lines without using any of their types; one empty
// placeholder type keeps each namespace in being.
namespace Lantedor.Sdk.Media.Extension.Sequences { internal static class NamespacePlaceholder { } }
namespace Lantedor.Sdk.Media.Extension.Contract.ValidationRules { internal static class NamespacePlaceholder { } }
