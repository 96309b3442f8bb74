/*
 * Code-behind for the import dialog's view; it only builds the XAML content, and its behaviour
 * comes from the view model bound to it.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// Interaction logic for ImportSystemListWindow.xaml
    /// </summary>
    public partial class ImportSystemListWindow : HighVisibilityDialog
    {
        public ImportSystemListWindow()
        {
            InitializeComponent();
        }
    }
}
