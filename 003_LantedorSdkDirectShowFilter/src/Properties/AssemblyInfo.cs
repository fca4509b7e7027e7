// The tests reach the filter's internal classes (FileAnalyser, the playback filters).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lantedor.Tests")]
