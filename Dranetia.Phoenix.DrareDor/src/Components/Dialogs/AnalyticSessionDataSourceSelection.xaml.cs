/*
 * Code-behind for a WPF user control that only loads its XAML layout in the constructor and adds
 * no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for AnalyticSessionDataSourceSelection.xaml
    /// </summary>
    public partial class AnalyticSessionDataSourceSelection : UserControl
    {
        public AnalyticSessionDataSourceSelection()
        {
            InitializeComponent();
        }

    }
}
