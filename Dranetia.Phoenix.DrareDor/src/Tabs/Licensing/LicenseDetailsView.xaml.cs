/*
 * User control code-behind that builds its XAML content and, when one of its SeExpander sections
 * opens, scrolls that expander into view.
 */
using System.Windows.Controls;
using System.Windows;
using Dranetia.Phoenix.Common.Components;
namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    /// <summary>
    /// Interaction logic for LicenseDetailsView.xaml
    /// </summary>
    public partial class LicenseDetailsView : UserControl
    {
        public LicenseDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles Expanded events; the type and IsExpanded checks mean only an open SeExpander is
        /// scrolled, and any other sender is ignored.
        /// </summary>
        private void SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender is SeExpander expander && expander.IsExpanded)
            {
                expander.BringIntoView();
            }
        }
    }
}
