/*
 * Code-behind for the import utility view; its constructor only loads the layout defined in XAML
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    /// <summary>
    /// Interaction logic for ImportUtilityView.xaml
    /// </summary>
    public partial class ImportUtilityView : UserControl
    {
        public ImportUtilityView()
        {
            InitializeComponent();
        }
    }
}
