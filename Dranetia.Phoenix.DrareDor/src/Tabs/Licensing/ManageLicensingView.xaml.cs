using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    /// <summary>
    ///     Interaction logic for ManageLicensingView.xaml, a custom user control derived from Usercontrol,
    ///     that displays licensing information.
    /// </summary>
    public partial class ManageLicensingView : UserControl
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        public ManageLicensingView()
        {
            // Loads the XAML markup; the control has no code-behind logic and takes its data from
            // its DataContext.
            InitializeComponent();
        }
    }
}
