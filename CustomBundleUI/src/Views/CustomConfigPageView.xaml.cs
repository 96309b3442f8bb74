using System.ComponentModel.Composition;
using System.Windows.Controls;
using CustomBundleUI.Controls;
using CustomBundleUI.ViewModels;

namespace CustomBundleUI.Views
{
    [Export(typeof(IWizardPage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class CustomConfigPageView : UserControl, IWizardPage
    {
        [ImportingConstructor]
        public CustomConfigPageView(CustomConfigPageViewModel viewModel)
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
