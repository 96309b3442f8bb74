// Test support: Mono has no WPF. A test assembly that names WpfTestFramework as its xunit test framework has the bare
// WPF types that the parts' and the SDK stand-in's signatures name (PresentationCoreSignatures,
// PresentationFrameworkSignatures) loaded before xunit discovers or runs any test. Set up later, by a test class, a
// class of another thread could reach a program's references first, and Mono doesn't retry a failed assembly load:
// the program's friends could no longer be read, and the run ended.
namespace TestSupport
{
    using System;
    using Xunit.Abstractions;
    using Xunit.Sdk;

    public sealed class WpfTestFramework : XunitTestFramework
    {
        public WpfTestFramework(IMessageSink messageSink)
            : base(messageSink) => WpfSignatures.Resolve();
    }

    internal static class WpfSignatures
    {
        private static readonly Lazy<bool> Once = new Lazy<bool>(() =>
        {
            PresentationCoreSignatures.Resolve();
            PresentationFrameworkSignatures.Resolve();
            // Loaded now: a program's reference to them is found among the loaded assemblies.
            System.Reflection.Assembly.Load("PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            System.Reflection.Assembly.Load("PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            return true;
        });

        public static void Resolve() => _ = Once.Value;
    }
}
