/*
 * A WPF wizard page view, exported through MEF as one shared IWizardPage, which displays the
 * shared configuration view model.
 */
using System.ComponentModel.Composition;
using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    [Export(typeof(IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ProServerConfigurationPage : IWizardPage
    {
        public ProServerConfigurationPage()
        {
            // For designer
            InitializeComponent();
        }

        /// <summary>
        /// MEF builds the page through this constructor, injecting the view model so the page's
        /// bindings resolve against it.
        /// </summary>
        [ImportingConstructor]
        public ProServerConfigurationPage(ProServerConfigurationPageViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        public string PageName => GetType().Name;
    }
}
