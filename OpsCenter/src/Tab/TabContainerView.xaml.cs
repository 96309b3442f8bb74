/*
 * When the view loads, it finds the TabWindow that hosts it and binds that window's Top and Left
 * to the Top and Left properties of the view's DataContext, so the view model follows where its
 * window sits on screen.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Tab
{
    public partial class TabContainerView : TabContainerViewBase
    {
        public TabContainerView()
        {
            InitializeComponent();

            // The bindings are made on Loaded because the hosting window is reached through the
            // view's presentation source, which is only available once the view is inside a
            // window.
            Loaded += TabContainerView_Loaded;
        }

        private void TabContainerView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var root = System.Windows.PresentationSource.FromDependencyObject(this).RootVisual as TabWindow;

            // OneWayToSource sends the window position to the view model only; setting Top or Left
            // on the view model does not move the window.
            root.SetBinding(System.Windows.Window.TopProperty, new System.Windows.Data.Binding()
            {
                Source = DataContext,
                Path = new System.Windows.PropertyPath("Top"),
                Mode = System.Windows.Data.BindingMode.OneWayToSource
            });

            root.SetBinding(System.Windows.Window.LeftProperty, new System.Windows.Data.Binding()
            {
                Source = DataContext,
                Path = new System.Windows.PropertyPath("Left"),
                Mode = System.Windows.Data.BindingMode.OneWayToSource
            });
        }
    }
}
