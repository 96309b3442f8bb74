/*
 * Code-behind for the data source filter view; it only builds the XAML-defined content.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// Interaction logic for FilterDataSourceView.xaml
    /// </summary>
    public partial class FilterDataSourceView : UserControl
    {
        public FilterDataSourceView()
        {
            InitializeComponent();
        }
    }
}
