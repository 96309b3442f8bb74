using System;
using System.Runtime.CompilerServices;

// The tests that log in share the SDK stand-in's systems and sessions (a log-out ends every session of the process),
// so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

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
            // Made now, before the classes run in parallel: two threads loading classes that name WPF could else wait
            // on each other while the bare assemblies are made.
            System.Reflection.Assembly.Load("PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            System.Reflection.Assembly.Load("PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            return true;
        });

        [ModuleInitializer]
        public static void Resolve() => _ = Once.Value;
    }
}
