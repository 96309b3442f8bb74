/*
 * Wizard page exported to MEF as a shared IWizardPage, so every import gets the same instance. MEF
 * builds it through the importing constructor, which assigns the view model as DataContext before
 * the XAML loads; when the page loads, keyboard focus moves to the cancel button.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;

using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    /// <summary>
    /// Interaction logic for MSAWarningPageView.xaml
    /// </summary>
    [Export(typeof(IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MSAWarningPageView : UserControl, IWizardPage
    {
        #region Constructor

        /// <summary>
        /// Leaves DataContext unset, so XAML bindings have no view model.
        /// </summary>
        public MSAWarningPageView()
        {
            InitializeComponent();
        }

        [ImportingConstructor]
        public MSAWarningPageView(MSAWarningPageViewModel msaWarningViewModel)
        {
            DataContext = msaWarningViewModel;

            InitializeComponent();
        }

        #endregion Constructor

        #region IWizardPage

        public string PageName
        {
            get
            {
                // Uses the runtime type name, so a subclass reports its own name rather than
                // "MSAWarningPageView".
                return this.GetType().Name;
            }
        }

        #endregion IWizardPage

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            btnCancel.Focus();
        }
    }
}
