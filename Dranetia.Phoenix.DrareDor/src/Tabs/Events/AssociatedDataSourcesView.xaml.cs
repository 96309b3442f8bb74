/*
 * Code-behind for a WPF user control whose content is declared in its paired XAML.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <summary>
    /// Interaction logic for AssociatedDataSourcesView.xaml
    /// </summary>
    public partial class AssociatedDataSourcesView : UserControl
    {
        public AssociatedDataSourcesView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
    }
}
