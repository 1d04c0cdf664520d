using System.Runtime.CompilerServices;

// The tests reach the licensing dialog and the secure date store, which are internal.
[assembly: InternalsVisibleTo("Garvatec.Licensing.Tests")]
