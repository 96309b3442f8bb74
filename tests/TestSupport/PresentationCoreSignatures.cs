// Test-only: Mono has no PresentationCore. The SDK stand-in's ISerDataSource names BitmapImage in two signatures
// (LastSnapShot, SnapShot), as its callers in 010, 029 and 004 need, so Mono can't lay out a data source class; its
// ISerClip names BitmapSource, and 029's IAlert an ImageSource. When Mono asks for that assembly, an empty in-memory
// one with the bare types lets the signatures resolve; no test makes one of them or calls those members.
namespace TestSupport
{
    using System;
    using System.Reflection;
    using System.Reflection.Emit;

    public static class PresentationCoreSignatures
    {
        private static readonly string[] TypeNames =
        {
            "System.Windows.Media.Imaging.BitmapImage", "System.Windows.Media.Imaging.BitmapSource", "System.Windows.Media.ImageSource",
        };

        private static readonly Lazy<Assembly> Assembly = new Lazy<Assembly>(() =>
        {
            var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
            var module = assembly.DefineDynamicModule("PresentationCore");
            foreach (string name in TypeNames)
            {
                module.DefineType(name, TypeAttributes.Public).CreateType();
            }
            return assembly;
        });

        public static void Resolve()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => args.Name.StartsWith("PresentationCore,") ? Assembly.Value : null;
        }
    }
}
