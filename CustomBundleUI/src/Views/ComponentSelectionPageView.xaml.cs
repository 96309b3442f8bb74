/*
 * Wizard page view exported through MEF as IWizardPage, with one shared instance. The importing
 * constructor binds it to its view model, and PageName returns the runtime type name.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views {

    [Export(typeof(CustomBundleUI.Controls.IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ComponentSelectionPageView : UserControl, CustomBundleUI.Controls.IWizardPage {
        /// <summary>
        /// Leaves DataContext unset; only the importing constructor supplies a view model.
        /// </summary>
        public ComponentSelectionPageView() {
            InitializeComponent();
        }

        [ImportingConstructor]
        public ComponentSelectionPageView(ComponentSelectionPageViewModel viewModel) {
            InitializeComponent();
            DataContext = viewModel;
        }

        public string PageName {
            get { return this.GetType().Name; }
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e) {
        }

    }
}
