/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for InternalNotificationSettingsView.xaml
    /// </summary>
    public partial class InternalNotificationSettingsView : UserControl
    {
        public InternalNotificationSettingsView()
        {
            InitializeComponent();
        }
    }
}
