// The tests that log in share the SDK stand-in's systems and sessions (a log-out ends every session of the process),
// so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
// Mono's missing WPF types are loaded before any test (TestSupport.WpfSignatures).
[assembly: Xunit.TestFramework("TestSupport.WpfTestFramework", "OpsCenter.Tests")]
