// 007 and 008 use 005's converters and BridgeConversionAttribute (DESIGN.md); the tests reach the converters.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lantedor.Sdk.Media.Extension.Bridge")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lantedor.Sdk.Media.Extension.Implementation")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lantedor.Tests")]
