using System.Runtime.CompilerServices;

// The app's tests (tests/Belvivex.App.Tests) reach the internal session, schema synchronizer and services.
[assembly: InternalsVisibleTo("Belvivex.App.Tests")]
