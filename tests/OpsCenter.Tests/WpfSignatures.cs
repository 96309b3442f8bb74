using System;

namespace OpsCenter.Tests
{
    // Mono has no WPF: the bare WPF types that 029's and the SDK stand-in's signatures name (TestSupport).
    internal static class WpfSignatures
    {
        private static readonly Lazy<bool> Once = new Lazy<bool>(() =>
        {
            TestSupport.PresentationCoreSignatures.Resolve();
            TestSupport.PresentationFrameworkSignatures.Resolve();
            return true;
        });

        public static void Resolve() => _ = Once.Value;
    }
}
