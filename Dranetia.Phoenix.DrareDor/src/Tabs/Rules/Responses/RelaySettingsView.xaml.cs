/*
 * Code-behind for the relay settings view, which does nothing beyond loading its XAML markup when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for RelaySettingsView.xaml
    /// </summary>
    public partial class RelaySettingsView : UserControl
    {
        public RelaySettingsView()
        {
            InitializeComponent();
        }
    }
}
