// Lets the tests reach this part's internal classes (the project sets no generated assembly info).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lantedor.Tests")]
