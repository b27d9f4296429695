using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Calvirix.Tests")]
