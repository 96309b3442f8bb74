/*
 * Code-behind for a HighVisibilityDialog whose only code loads its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    /// <summary>
    /// Interaction logic for SimpleAddMapDialog.xaml
    /// </summary>
    public partial class SimpleAddMapDialog : HighVisibilityDialog
    {
        public SimpleAddMapDialog()
        {
            InitializeComponent();
        }
    }
}
