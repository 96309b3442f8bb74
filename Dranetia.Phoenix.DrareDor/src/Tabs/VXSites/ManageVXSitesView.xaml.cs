using System.Windows.Controls;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// Interaction logic for ManageVXSitesView.xaml.
    /// </summary>
    public partial class ManageVXSitesView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManageVXSitesView" /> class.
        /// </summary>
        public ManageVXSitesView()
        {
            // Loads the XAML-defined layout and bindings; the view model is not created here.
            InitializeComponent();
        }
    }
}
