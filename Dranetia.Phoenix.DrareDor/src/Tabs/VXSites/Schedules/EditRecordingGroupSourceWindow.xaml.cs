/*
 * Code-behind for a dialog window that, once loaded, has a helper keep it on the visible
 * workspace.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    /// <summary>
    /// Interaction logic for EditRecordingGroupSourceWindow.xaml
    /// </summary>
    public partial class EditRecordingGroupSourceWindow : HighVisibilityDialog
    {
        public EditRecordingGroupSourceWindow()
        {
            InitializeComponent();
            Loaded += EditRecordingGroupSourceWindow_Loaded;
        }

        private void EditRecordingGroupSourceWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred to the Loaded event, when the window has been laid out, instead of running
            // in the constructor.
            var moveWindowHelper = new MoveWindowHelper(this);
            moveWindowHelper.EnsureWindowOnWorkspace();
        }
    }
}
