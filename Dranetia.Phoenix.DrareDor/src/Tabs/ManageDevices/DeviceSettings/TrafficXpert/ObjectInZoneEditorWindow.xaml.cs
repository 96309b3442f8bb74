/*
 * Code-behind for the object-in-zone editor dialog; it lets callers focus the embedded designer
 * and hands state back from the view model when the window closes.
 */
using System.ComponentModel;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    public partial class ObjectInZoneEditorWindow : LargeHighVisibilityDialog, IHaveDesigner
    {
        public ObjectInZoneEditorWindow()
        {
            InitializeComponent();
        }

        public void FocusDesigner()
        {
            objectInZoneVideoView.odd.Focus();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            var vm = DataContext as ObjectInZoneEditorWindowViewModel;
            // Copies the view model's result before DataContext is cleared, so the caller can
            // still read it after the dialog closes.
            DialogResult = vm?.DialogResult;
            vm?.Cleanup();
            DataContext = null;
        }
    }
}
