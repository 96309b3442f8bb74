/*
 * Code-behind for a user control; its constructor only builds the visual tree defined in the XAML.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Interaction logic for ReportsDetailsView.xaml
    /// </summary>
    public partial class ReportsDetailsView : UserControl
    {
        public ReportsDetailsView()
        {
            InitializeComponent();
        }
    }
}
