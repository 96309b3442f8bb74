using System.ComponentModel.Composition;
using System.Windows.Controls;
using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    [Export(typeof(IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ProgressPageView : UserControl, IWizardPage
    {
        [ImportingConstructor]
        public ProgressPageView(ProgressPageViewModel viewModel)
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
