using System.ComponentModel.Composition;
using System.Windows.Controls;
using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    [Export(typeof(IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class UninstallPageView : UserControl, IWizardPage
    {
        [ImportingConstructor]
        public UninstallPageView(UninstallPageViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        public string PageName
        {
            get { return GetType().Name; }
        }
    }
}
