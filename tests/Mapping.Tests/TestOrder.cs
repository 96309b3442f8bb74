// The tests share the server stand-in's in-memory system of 127.0.0.1 (users, sessions, drawings): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
// Mono's missing WPF types are loaded before any test (TestSupport.WpfSignatures): EventNotifier's WindowsBase dispatcher
// names PresentationCore, and Mapping.dll's ThemeInfo attribute PresentationFramework.
[assembly: Xunit.TestFramework("TestSupport.WpfTestFramework", "Mapping.Tests")]
