using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.DrareDor.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// The Manage Systems window: the list of VX sites with their add, edit and remove commands.
    /// </summary>
    public partial class ManageSystemsWindow : ThemedWindow
    {
        public ManageSystemsWindow()
        {
            InitializeComponent();
            DataContext = ViewModelLocator.Resolve<ManageVXSitesViewModel>();
        }
    }
}
