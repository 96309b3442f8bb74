using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Resources;
using System.Windows;
using System.Windows.Input;
namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// This class provides the form that's displayed to the user as the
    /// Add/Edit System Dialog. It allows the user to setup the values necessary
    /// to connect to a particular VX site.
    /// 
    /// Note that this depends on the ViewModel of the tab to fill in values
    /// for drop down's etc.
    /// </summary>
    public partial class ShowVxSiteWindow : HighVisibilityDialog, ICloseable
    {
        /// <summary>
        /// Constructor for ShowVxSiteWindow
        /// </summary>
        public ShowVxSiteWindow()
        {
            InitializeComponent();

            // Focus is set on Loaded because controls cannot take keyboard focus before the window
            // is shown.
            Loaded += ShowVxSiteWindow_Loaded;
        }

        private void ShowVxSiteWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The address box is disabled when editing an existing system, so focus falls to the
            // user name instead.
            if (ipAddressTextBox.IsEnabled)
            {
                ipAddressTextBox.Focus();
                // Both calls are made so that logical and keyboard focus land on the same box.
                Keyboard.Focus(ipAddressTextBox);
            }
            else
            {
                userNameTxtBox.Focus();
                Keyboard.Focus(userNameTxtBox);
            }
        }
    }
}
