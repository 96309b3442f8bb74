using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    /// <summary>
    ///     Interaction logic for AddLicensingWindow.xaml
    /// </summary>
    public partial class AddLicensingWindow : HighVisibilityDialog
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        public AddLicensingWindow()
        {
            // Loads the XAML markup; the view model and its commands are bound from there, not
            // from this class.
            InitializeComponent();
        }
    }
}
