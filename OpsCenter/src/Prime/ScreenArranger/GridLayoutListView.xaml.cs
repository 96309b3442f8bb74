/*
 * Code-behind for a WPF user control; the constructor only loads its XAML, and the Unloaded
 * handler has an empty body.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using System.Reactive.Linq;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Shared.Util;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Interaction logic for GridLayoutListView.xaml
    /// </summary>
    public partial class GridLayoutListView : UserControl
    {
        public GridLayoutListView()
        {
            // InitializeComponent builds the element tree declared in the matching XAML, so named
            // elements and event hookups exist only after this call.
            InitializeComponent();
        }

        private void GridLayoutListView_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
