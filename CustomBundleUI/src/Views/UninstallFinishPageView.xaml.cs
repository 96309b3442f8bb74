using System.ComponentModel.Composition;
using System.Windows.Controls;
using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    [Export(typeof(IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class UninstallFinishPageView : UserControl, IWizardPage
    {
        [ImportingConstructor]
        public UninstallFinishPageView(InstallFinishPageViewModel viewModel)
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
