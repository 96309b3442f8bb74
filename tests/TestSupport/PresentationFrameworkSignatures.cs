// Test-only: Mono has no PresentationFramework. The plug-in assistant contract (021 hands requests to it) names WPF's
// Dock in SetDockParameters; 029's alert manager names its view (a UserControl) and the video layer's controller a
// SizeChanged event (and its handler's arguments), the drag and drop stand-in's drop information an Orientation, 011's cell view model the video layer's overlay panel (a Grid), 029's device creator its shared-mode login dialog (a Window, see below). When Mono asks for that assembly, an in-memory one with these bare types (Dock's four sides as
// WPF numbers them, the event's delegate) lets those signatures load; nothing else of WPF is used.
namespace TestSupport
{
    using System;
    using System.Reflection;
    using System.Reflection.Emit;

    public static class PresentationFrameworkSignatures
    {
        private static readonly string[] ClassNames =
        {
            "System.Windows.Controls.SelectionChangedEventArgs", "System.Windows.Controls.Grid", "Microsoft.Win32.CommonDialog",
            // The alerts view's named parts (a substitute of 029's alerts manager interface lays the view out).
            "System.Windows.Controls.TextBlock", "System.Windows.Controls.ListBox",
            // 029's bookmark list opens its add-bookmark popup from a context menu.
            "System.Windows.Controls.ContextMenu",
            // 029's tab window interface (which the associated video test substitutes) names its dockable content.
            "System.Windows.Controls.ContentControl",
            // 010's map view model keeps its map views (controls) in properties.
            "System.Windows.Controls.Control",
        };

        private static readonly string[] EnumNames = { "System.Windows.WindowStartupLocation", "System.Windows.Controls.Orientation" };

        private static readonly Lazy<Assembly> Assembly = new Lazy<Assembly>(() =>
        {
            var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            var module = assembly.DefineDynamicModule("PresentationFramework");
            module.DefineType("System.Windows.Controls.UserControl", TypeAttributes.Public).CreateType();
            // 029's device creator asks for a shared-mode login in a dialog (a window of the common library, padded by a
            // Thickness, with a text box and buttons) while the signed-in user may not add devices: the method names
            // what it sets on the dialog, which a test whose user may add devices never runs.
            module.DefineType("System.Windows.Thickness", TypeAttributes.Public | TypeAttributes.Sealed, typeof(ValueType)).CreateType();
            var frameworkElement = module.DefineType("System.Windows.FrameworkElement", TypeAttributes.Public,
                Type.GetType("System.Windows.UIElement, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", true));
            Setter(frameworkElement, "set_DataContext", typeof(object));
            var window = module.DefineType("System.Windows.Window", TypeAttributes.Public, frameworkElement.CreateType());
            Setter(window, "set_Owner", window);
            Setter(window, "set_Topmost", typeof(bool));
            // 029's associated video helper watches the Closed event of a tab window that is a Window (none here).
            Setter(window, "add_Closed", typeof(EventHandler));
            Setter(window, "remove_Closed", typeof(EventHandler));
            var showDialog = window.DefineMethod("ShowDialog", MethodAttributes.Public, typeof(bool?), Type.EmptyTypes).GetILGenerator();
            showDialog.Emit(OpCodes.Ldc_I4_0);
            showDialog.Emit(OpCodes.Newobj, typeof(bool?).GetConstructor(new[] { typeof(bool) }));
            showDialog.Emit(OpCodes.Ret);
            window.CreateType();
            var windows = module.DefineType("System.Windows.WindowCollection", TypeAttributes.Public).CreateType();
            foreach (string name in new[] { "TextBox", "Button", "TabControl", "TabItem" })
            {
                module.DefineType("System.Windows.Controls." + name, TypeAttributes.Public).CreateType();
            }

            // 029's shared-display login keeps its failure dialog (a Window) in a field; its window manager's
            // interface (which tests substitute) and its workspace manager name these types.
            foreach (string name in ClassNames)
            {
                module.DefineType(name, TypeAttributes.Public).CreateType();
            }

            foreach (string name in EnumNames)
            {
                module.DefineEnum(name, TypeAttributes.Public, typeof(int)).CreateType();
            }

            module.DefineType("System.Windows.SizeChangedEventArgs", TypeAttributes.Public, typeof(EventArgs)).CreateType();
            var handler = module.DefineType("System.Windows.SizeChangedEventHandler", TypeAttributes.Public | TypeAttributes.Sealed, typeof(MulticastDelegate));
            handler.DefineConstructor(MethodAttributes.Public | MethodAttributes.RTSpecialName | MethodAttributes.SpecialName, CallingConventions.Standard,
                new[] { typeof(object), typeof(IntPtr) }).SetImplementationFlags(MethodImplAttributes.Runtime);
            handler.DefineMethod("Invoke", MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.NewSlot, typeof(void),
                new[] { typeof(object), typeof(EventArgs) }).SetImplementationFlags(MethodImplAttributes.Runtime);
            handler.CreateType();
            var dock = module.DefineEnum("System.Windows.Controls.Dock", TypeAttributes.Public, typeof(int));
            dock.DefineLiteral("Left", 0);
            dock.DefineLiteral("Top", 1);
            dock.DefineLiteral("Right", 2);
            dock.DefineLiteral("Bottom", 3);
            dock.CreateType();
            // 004's user window gives each role row a view of the roles (a ListCollectionView kept as a CollectionView):
            // here a view that sorts, filters and refreshes nothing, and keeps its source (SourceCollection). 029's
            // bookmark list adds a sort (SortDescriptions, a fresh collection each time) and shares its source across
            // threads (BindingOperations.EnableCollectionSynchronization, which does nothing here).
            var collectionView = module.DefineType("System.Windows.Data.CollectionView", TypeAttributes.Public);
            var collectionViewConstructor = collectionView.DefineDefaultConstructor(MethodAttributes.Public);
            var source = collectionView.DefineField("source", typeof(System.Collections.IEnumerable), FieldAttributes.Public);
            Setter(collectionView, "set_Filter", typeof(Predicate<object>));
            collectionView.DefineMethod("Refresh", MethodAttributes.Public, null, Type.EmptyTypes).GetILGenerator().Emit(OpCodes.Ret);
            var getSource = collectionView.DefineMethod("get_SourceCollection", MethodAttributes.Public | MethodAttributes.SpecialName,
                typeof(System.Collections.IEnumerable), Type.EmptyTypes).GetILGenerator();
            getSource.Emit(OpCodes.Ldarg_0);
            getSource.Emit(OpCodes.Ldfld, source);
            getSource.Emit(OpCodes.Ret);
            var sorts = Type.GetType("System.ComponentModel.SortDescriptionCollection, WindowsBase, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", true);
            var getSorts = collectionView.DefineMethod("get_SortDescriptions", MethodAttributes.Public | MethodAttributes.SpecialName, sorts, Type.EmptyTypes).GetILGenerator();
            getSorts.Emit(OpCodes.Newobj, sorts.GetConstructor(Type.EmptyTypes));
            getSorts.Emit(OpCodes.Ret);
            var listCollectionView = module.DefineType("System.Windows.Data.ListCollectionView", TypeAttributes.Public, collectionView.CreateType());
            var listConstructor = listCollectionView.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(System.Collections.IList) }).GetILGenerator();
            listConstructor.Emit(OpCodes.Ldarg_0);
            listConstructor.Emit(OpCodes.Call, collectionViewConstructor);
            listConstructor.Emit(OpCodes.Ldarg_0);
            listConstructor.Emit(OpCodes.Ldarg_1);
            listConstructor.Emit(OpCodes.Stfld, source);
            listConstructor.Emit(OpCodes.Ret);
            var bindingOperations = module.DefineType("System.Windows.Data.BindingOperations", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            bindingOperations.DefineMethod("EnableCollectionSynchronization", MethodAttributes.Public | MethodAttributes.Static, null,
                new[] { typeof(System.Collections.IEnumerable), typeof(object) }).GetILGenerator().Emit(OpCodes.Ret);
            bindingOperations.CreateType();
            Setter(listCollectionView, "set_CustomSort", typeof(System.Collections.IComparer));
            listCollectionView.CreateType();
            // 011's cell view model keeps a value converter of the common library in a static field.
            assembly.GetDynamicModule("PresentationFramework").DefineType("System.Windows.Data.IValueConverter",
                TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract).CreateType();
            // The alerts list view connects the events of its templates' parts (IStyleConnector.Connect).
            var styleConnector = module.DefineType("System.Windows.Markup.IStyleConnector", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
            styleConnector.DefineMethod("Connect", MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot | MethodAttributes.HideBySig,
                typeof(void), new[] { typeof(int), typeof(object) });
            styleConnector.CreateType();
            // 029's event manager hands work to the application's dispatcher (Application.Current, none here unless a
            // test sets the static field "current": 004's start-up registers the application's dispatcher).
            var application = module.DefineType("System.Windows.Application", TypeAttributes.Public,
                Type.GetType("System.Windows.Threading.DispatcherObject, WindowsBase, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", true));
            var field = application.DefineField("current", application, FieldAttributes.Public | FieldAttributes.Static);
            var current = application.DefineMethod("get_Current", MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.SpecialName, application, Type.EmptyTypes);
            current.GetILGenerator().Emit(OpCodes.Ldsfld, field);
            current.GetILGenerator().Emit(OpCodes.Ret);
            application.DefineProperty("Current", PropertyAttributes.None, application, Type.EmptyTypes).SetGetMethod(current);
            var getWindows = application.DefineMethod("get_Windows", MethodAttributes.Public | MethodAttributes.SpecialName, windows, Type.EmptyTypes).GetILGenerator();
            getWindows.Emit(OpCodes.Newobj, windows.GetConstructor(Type.EmptyTypes));
            getWindows.Emit(OpCodes.Ret);
            application.CreateType();
            // 011's assembly carries ThemeInfo, which Mono reads when a test reaches the player's internals.
            var location = module.DefineEnum("System.Windows.ResourceDictionaryLocation", TypeAttributes.Public, typeof(int)).CreateType();
            var themeInfo = module.DefineType("System.Windows.ThemeInfoAttribute", TypeAttributes.Public, typeof(Attribute));
            var themeConstructor = themeInfo.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { location, location }).GetILGenerator();
            themeConstructor.Emit(OpCodes.Ldarg_0);
            themeConstructor.Emit(OpCodes.Call, typeof(Attribute).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null));
            themeConstructor.Emit(OpCodes.Ret);
            themeInfo.CreateType();
            return assembly;
        });

        /// <summary>A setter that keeps nothing.</summary>
        private static void Setter(TypeBuilder type, string name, Type value) =>
            type.DefineMethod(name, MethodAttributes.Public | MethodAttributes.SpecialName, null, new[] { value }).GetILGenerator().Emit(OpCodes.Ret);

        public static void Resolve()
        {
            // A window is a UIElement of PresentationCore.
            PresentationCoreSignatures.Resolve();
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => args.Name.StartsWith("PresentationFramework,") ? Assembly.Value : null;
        }
    }
}
