/*
 * Code-behind for a settings view; it only loads its XAML layout and holds no logic.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for SendEmailSettingsView.xaml
    /// </summary>
    public partial class SendEmailSettingsView : UserControl
    {
        public SendEmailSettingsView()
        {
            InitializeComponent();
        }
    }
}
