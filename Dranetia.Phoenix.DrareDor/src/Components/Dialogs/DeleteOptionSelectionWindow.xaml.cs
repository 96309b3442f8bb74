/*
 * Code-behind for a dialog built on the shared high-visibility dialog base; its constructor only
 * loads the XAML.
 */
using Dranetia.Phoenix.Common.Dialogs;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public partial class DeleteOptionSelectionWindow : HighVisibilityDialog
    {
        public DeleteOptionSelectionWindow()
        {
            InitializeComponent();
        }
    }
}
