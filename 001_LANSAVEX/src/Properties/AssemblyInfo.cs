[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lantedor.Tests")]
