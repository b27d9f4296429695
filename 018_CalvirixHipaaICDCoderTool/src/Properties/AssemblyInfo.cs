using System.Runtime.CompilerServices;

// The tests set the code-file paths in the internal Settings.
[assembly: InternalsVisibleTo( "Calvirix.Tests" )]
