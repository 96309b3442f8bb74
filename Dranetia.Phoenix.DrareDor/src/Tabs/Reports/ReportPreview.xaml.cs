using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Interaction logic for ReportPreview.xaml
    /// </summary>
    public partial class ReportPreview : UserControl
    {
        /// <summary>
        /// Code-behind for the report preview view; it holds no logic.
        /// </summary>
        public ReportPreview()
        {
            InitializeComponent();
        }
    }
}
