/*
 * Code-behind for a plain WPF user control that does nothing beyond loading its XAML content.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for FilterDataSource.xaml
    /// </summary>
    public partial class FilterDataSource : UserControl
    {
        public FilterDataSource()
        {
            InitializeComponent();
        }
    }
}
