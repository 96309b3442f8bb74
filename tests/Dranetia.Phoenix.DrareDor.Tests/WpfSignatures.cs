// Mono's missing WPF types are loaded before any test (TestSupport.WpfSignatures).
[assembly: Xunit.TestFramework("TestSupport.WpfTestFramework", "Dranetia.Phoenix.DrareDor.Tests")]
