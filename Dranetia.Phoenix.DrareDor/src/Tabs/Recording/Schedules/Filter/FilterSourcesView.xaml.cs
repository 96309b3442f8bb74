/*
 * Code-behind for a WPF user control; its constructor only builds the layout declared in the
 * matching XAML.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter
{
    /// <summary>
    /// Interaction logic for FilterSourcesView.xaml
    /// </summary>
    public partial class FilterSourcesView : UserControl
    {
        public FilterSourcesView()
        {
            InitializeComponent();
        }
    }
}
