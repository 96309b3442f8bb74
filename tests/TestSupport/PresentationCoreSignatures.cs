// Test-only: Mono has no PresentationCore. The SDK stand-in's ISerDataSource names BitmapImage in two signatures
// (LastSnapShot, SnapShot), as its callers in 010, 029 and 004 need, so Mono can't lay out a data source class. When
// Mono asks for that assembly, an empty in-memory one with the bare type lets the signatures resolve; no test makes a
// BitmapImage or calls those members.
namespace TestSupport
{
    using System;
    using System.Reflection;
    using System.Reflection.Emit;

    public static class PresentationCoreSignatures
    {
        private static readonly Lazy<Assembly> Assembly = new Lazy<Assembly>(() =>
        {
            var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
            var module = assembly.DefineDynamicModule("PresentationCore");
            module.DefineType("System.Windows.Media.Imaging.BitmapImage", TypeAttributes.Public).CreateType();
            // 011's cell view model holds a command typed by DragEventArgs.
            module.DefineType("System.Windows.DragEventArgs", TypeAttributes.Public).CreateType();
            return assembly;
        });

        public static void Resolve()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => args.Name.StartsWith("PresentationCore,") ? Assembly.Value : null;
        }
    }
}
