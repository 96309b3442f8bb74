/*
 * Code-behind for a dialog derived from LargeHighVisibilityDialog; its constructor only loads the
 * XAML content.
 */
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    /// <summary>
    /// Interaction logic for TriggerSelectionWindow.xaml
    /// </summary>
    public partial class TriggerSelectionWindow : LargeHighVisibilityDialog
    {
        public TriggerSelectionWindow()
        {
            InitializeComponent();
        }
    }
}
