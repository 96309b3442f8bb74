using System.ComponentModel.Composition;
using System.Windows.Controls;
using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    [Export(typeof(IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class HomePageView : UserControl, IWizardPage
    {
        [ImportingConstructor]
        public HomePageView(HomePageViewModel viewModel)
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
