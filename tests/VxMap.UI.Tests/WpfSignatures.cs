// Mono's missing WPF types are loaded before any test (TestSupport.WpfSignatures): reading 010's friends, Mono reads
// its ThemeInfo too.
[assembly: Xunit.TestFramework("TestSupport.WpfTestFramework", "VxMap.UI.Tests")]
