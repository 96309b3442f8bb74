/*
 * Code-behind for the add-generic-device dialog. It creates a CreateGenericDeviceWindowViewModel
 * as its DataContext before loading the XAML, returns that view model's Result through GetResult,
 * and copies the password box's SecurePassword into the view model on each change.
 */
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.DrareDor.Messages;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for CreateGenericDeviceDialog.xaml
    /// </summary>
    public partial class CreateGenericDeviceDialog : HighVisibilityDialog
    {
        public CreateGenericDeviceDialog()
        {
            DataContext = new CreateGenericDeviceWindowViewModel();
            InitializeComponent();
        }
        public AddGenericDeviceMessage GetResult()
        {
            return ((CreateGenericDeviceWindowViewModel)DataContext).Result;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((CreateGenericDeviceWindowViewModel)DataContext).Password = passwordBox.SecurePassword;
        }
    }
}
