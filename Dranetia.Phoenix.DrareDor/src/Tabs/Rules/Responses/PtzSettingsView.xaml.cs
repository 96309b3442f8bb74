/*
 * Code-behind for the PTZ settings view; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for PtzSettingsView.xaml
    /// </summary>
    public partial class PtzSettingsView : UserControl
    {
        public PtzSettingsView()
        {
            InitializeComponent();
        }
    }
}
