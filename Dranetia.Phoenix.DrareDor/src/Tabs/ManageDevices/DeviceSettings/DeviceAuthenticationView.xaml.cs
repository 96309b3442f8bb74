/*
 * Code-behind for a user control that clears the password box whenever a text-change event fires
 * while the hidden text box reads "True".
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    /// <summary>
    /// Interaction logic for DeviceAuthenticationView.xaml
    /// </summary>
    public partial class DeviceAuthenticationView : UserControl
    {
        public DeviceAuthenticationView()
        {
            InitializeComponent();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // true.ToString() yields "True", so this check is case-sensitive and a value of "true"
            // leaves the password intact.
            if (hiddenTextBox.Text == true.ToString()) {
                passwordTextbox.Clear();
            }
        }
    }
}
