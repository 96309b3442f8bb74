// Test-only: Mono has no PresentationCore. The SDK stand-in's ISerDataSource names BitmapImage in two signatures
// (LastSnapShot, SnapShot), as its callers in 010, 029 and 004 need, so Mono can't lay out a data source class; its
// ISerClip names BitmapSource, 029's IAlert an ImageSource, and 011's cell view model holds a command typed by
// DragEventArgs. When Mono asks for that assembly, an empty in-memory one with the bare types lets the signatures
// resolve. A BitmapImage's decoding members (which the stand-in's recorded frames call) do nothing here, so a frame
// is an image that holds no pixels; no test calls the other members. A WPF program's assembly (004) also carries
// PresentationCore's AssemblyAssociatedContentFile attribute for each content file (Grpc.Core's native libraries):
// Mono reads every assembly attribute when a test first reaches the program's internals (InternalsVisibleTo), so the
// attribute type is here too, with its one constructor. The video layer's immersive PTZ names a Color (a struct), 011's
// PTZ the mouse events' arguments, the drag and drop stand-in's drop information a UIElement (a window's base) and the drop's effects.
// 004's view models re-query their WPF RelayCommands through CommandManager.InvalidateRequerySuggested, which does nothing here.
// 029's cell view model (CellViewModelBase) keeps a Cursor and a command typed by a RoutedEvent. Without them, the first
// code that had Mono lay that class out (a substitute of 029's workspace manager, whose GetNextAvailableCell returns one)
// left it failed for the rest of the run, and Mono then failed each class laid out later with a field of it (TabViewModel,
// as a substitute of the monitor manager had it laid out, then a tab mode's view model): which test met that depended on
// the order of the test classes, which changes from run to run.
namespace TestSupport
{
    using System;
    using System.Reflection;
    using System.Reflection.Emit;

    public static class PresentationCoreSignatures
    {
        private static readonly string[] TypeNames =
        {
            "System.Windows.DragEventArgs", "System.Windows.RoutedEventArgs",
            "System.Windows.Input.MouseEventArgs", "System.Windows.Input.MouseButtonEventArgs", "System.Windows.Input.MouseWheelEventArgs",
            // 004's monitor walls tab keeps a command for its list's keys.
            "System.Windows.Input.KeyEventArgs",
            // 029's cell view model (the type of a field of TabViewModel) keeps its drag cursor and a bubbling test command.
            "System.Windows.Input.Cursor", "System.Windows.RoutedEvent",
        };

        private static readonly Lazy<Assembly> Assembly = new Lazy<Assembly>(() =>
        {
            var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
            var module = assembly.DefineDynamicModule("PresentationCore");
            foreach (string name in TypeNames)
            {
                module.DefineType(name, TypeAttributes.Public).CreateType();
            }

            // 029's drag sources (the bookmark list) are told of a finished drag with its data.
            module.DefineType("System.Windows.IDataObject", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract).CreateType();

            // A window's visibility, which 029's device creator reads of the dialog's owner (PresentationFramework's).
            var uiElement = module.DefineType("System.Windows.UIElement", TypeAttributes.Public);
            var isVisible = uiElement.DefineMethod("get_IsVisible", MethodAttributes.Public | MethodAttributes.SpecialName, typeof(bool), Type.EmptyTypes).GetILGenerator();
            isVisible.Emit(OpCodes.Ldc_I4_0);
            isVisible.Emit(OpCodes.Ret);
            uiElement.CreateType();

            var bitmapSource = module.DefineType("System.Windows.Media.Imaging.BitmapSource", TypeAttributes.Public,
                module.DefineType("System.Windows.Media.ImageSource", TypeAttributes.Public).CreateType()).CreateType();
            var cacheOption = module.DefineEnum("System.Windows.Media.Imaging.BitmapCacheOption", TypeAttributes.Public, typeof(int)).CreateType();
            var bitmapImage = module.DefineType("System.Windows.Media.Imaging.BitmapImage", TypeAttributes.Public, bitmapSource);
            foreach (var (name, parameters) in new[] { ("BeginInit", Type.EmptyTypes), ("EndInit", Type.EmptyTypes), ("set_CacheOption", new[] { cacheOption }),
                ("set_DecodePixelWidth", new[] { typeof(int) }), ("set_StreamSource", new[] { typeof(System.IO.Stream) }) })
            {
                bitmapImage.DefineMethod(name, MethodAttributes.Public, null, parameters).GetILGenerator().Emit(OpCodes.Ret);
            }

            bitmapImage.CreateType();

            var commandManager = module.DefineType("System.Windows.Input.CommandManager", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            commandManager.DefineMethod("InvalidateRequerySuggested", MethodAttributes.Public | MethodAttributes.Static, null, Type.EmptyTypes).GetILGenerator().Emit(OpCodes.Ret);
            commandManager.CreateType();

            module.DefineEnum("System.Windows.DragDropEffects", TypeAttributes.Public, typeof(int)).CreateType();
            module.DefineType("System.Windows.Media.Color", TypeAttributes.Public | TypeAttributes.Sealed, typeof(ValueType)).CreateType();
            var content = module.DefineType("System.Windows.Resources.AssemblyAssociatedContentFileAttribute", TypeAttributes.Public, typeof(Attribute));
            var constructor = content.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(string) }).GetILGenerator();
            constructor.Emit(OpCodes.Ldarg_0);
            constructor.Emit(OpCodes.Call, typeof(Attribute).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null));
            constructor.Emit(OpCodes.Ret);
            content.CreateType();
            return assembly;
        });

        public static void Resolve()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => args.Name.StartsWith("PresentationCore,") ? Assembly.Value : null;
        }
    }
}
