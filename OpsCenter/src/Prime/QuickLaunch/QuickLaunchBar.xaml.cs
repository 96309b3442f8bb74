using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.QuickLaunch
{
    /// <summary>
    /// The bar of quick-launch buttons at the top of mission control, under the user menu.
    /// </summary>
    public partial class QuickLaunchBar : UserControl
    {
        public QuickLaunchBar()
        {
            InitializeComponent();
        }
    }
}
