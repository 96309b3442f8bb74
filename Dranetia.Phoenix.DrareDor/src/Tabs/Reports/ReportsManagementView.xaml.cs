/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Interaction logic for ReportsManagementView.xaml
    /// </summary>
    public partial class ReportsManagementView : UserControl
    {
        public ReportsManagementView()
        {
            InitializeComponent();
        }
    }
}
