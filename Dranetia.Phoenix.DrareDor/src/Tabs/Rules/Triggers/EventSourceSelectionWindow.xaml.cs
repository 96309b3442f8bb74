/*
 * Code-behind for a dialog derived from LargeHighVisibilityDialog; its constructor only loads the
 * XAML-defined content through InitializeComponent.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    /// <summary>
    /// Interaction logic for EventSourceSelectionWindow.xaml
    /// </summary>
    public partial class EventSourceSelectionWindow : LargeHighVisibilityDialog
    {
        public EventSourceSelectionWindow()
        {
            InitializeComponent();
        }
    }
}
