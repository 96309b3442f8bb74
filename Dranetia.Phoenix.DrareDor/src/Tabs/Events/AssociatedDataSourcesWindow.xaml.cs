/*
 * Code-behind for a dialog window derived from HighVisibilityDialog, with its content declared in
 * its paired XAML.
 */
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <summary>
    /// Interaction logic for AssociatedDataSourcesWindow.xaml
    /// </summary>
    public partial class AssociatedDataSourcesWindow : HighVisibilityDialog
    {
        public AssociatedDataSourcesWindow()
        {
            // Loads the XAML-declared content into this dialog.
            InitializeComponent();
        }
    }
}
