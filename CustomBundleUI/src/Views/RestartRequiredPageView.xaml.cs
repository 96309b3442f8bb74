/*
 * Wizard page view exported through MEF with one shared instance and bound to its view model. It
 * moves keyboard focus to the restart button once loaded.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views {
    /// <summary>
    /// Interaction logic for RestartRequiredPageView.xaml
    /// </summary>
    [Export(typeof(CustomBundleUI.Controls.IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class RestartRequiredPageView : UserControl, CustomBundleUI.Controls.IWizardPage {

        public RestartRequiredPageView() {
            this.InitializeComponent();
        }

        [ImportingConstructor]
        public RestartRequiredPageView(RestartRequiredPageViewModel viewModel) {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }

        public string PageName {
            get { return GetType().Name; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // Focusing on load lets the restart button be activated from the keyboard without
            // tabbing to it first.
            btnRestart.Focus();
        }
    }
}
