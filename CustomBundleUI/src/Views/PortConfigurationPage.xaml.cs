/*
 * Wizard page view for entering the RTSP and HTTPS ports, bound to the shared port view model.
 * When a port text box loses focus, its text is pushed into the view model, which runs the
 * setter's parsing and the validation.
 */
using System.ComponentModel.Composition;

using System.Windows;
using System.Windows.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    /// <summary>
    /// Interaction logic for PortConfigurationPage.xaml
    /// </summary>
    [Export(typeof(CustomBundleUI.Controls.IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PortConfigurationPage : UserControl, CustomBundleUI.Controls.IWizardPage
    {
        public PortConfigurationPage()
        {
            this.InitializeComponent();
        }

        [ImportingConstructor]
        public PortConfigurationPage(PortConfigurationPageViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }

        public string PageName
        {
            get { return this.GetType().Name; }
        }

        private void RtspTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Writes the current text to the RtspPort setter at once, so the int copy and the
            // validation message update when focus leaves.
            RtspTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void HttpsTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            HttpsTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void HttpTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // This handler updates the HTTPS box's binding, the same as HttpsTextBox_LostFocus.
            HttpsTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
