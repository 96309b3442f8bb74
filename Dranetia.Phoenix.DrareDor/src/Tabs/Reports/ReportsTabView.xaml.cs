using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Interaction logic for ReportsTabView.xaml
    /// </summary>
    public partial class ReportsTabView : UserControl
    {
        /// <summary>
        /// Code-behind for the reports tab view; it holds no logic.
        /// </summary>
        public ReportsTabView()
        {
            InitializeComponent();
        }
    }
}
