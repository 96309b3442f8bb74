using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute; the compiler and Mono honour it.
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace OpsCenter.Tests
{
    // Mono has no WPF: the bare WPF types that 029's and the SDK stand-in's signatures name (TestSupport). Set up as
    // the test assembly loads, before any test class (xunit runs the classes in parallel, and Mono doesn't retry a
    // failed assembly load).
    internal static class WpfSignatures
    {
        private static readonly Lazy<bool> Once = new Lazy<bool>(() =>
        {
            TestSupport.PresentationCoreSignatures.Resolve();
            TestSupport.PresentationFrameworkSignatures.Resolve();
            return true;
        });

        [ModuleInitializer]
        public static void Resolve() => _ = Once.Value;
    }
}
