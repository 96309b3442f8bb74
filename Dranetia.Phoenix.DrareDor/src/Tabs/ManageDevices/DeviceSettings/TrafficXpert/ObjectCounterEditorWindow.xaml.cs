using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    /// <summary>
    /// Interaction logic for ObjectCounterEditorWindow.xaml
    /// </summary>
    public partial class ObjectCounterEditorWindow : LargeHighVisibilityDialog, IHaveDesigner
    {
        public ObjectCounterEditorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set focus on the designer controls.
        /// </summary>
        public void FocusDesigner()
        {
            objectCounterVideoView.odd.Focus();
        }

        /// <summary>
        /// Overriding the default OnClosing call to cache off the dialog result.
        /// </summary>
        /// <param name="e"> The event arguments. </param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The dialog result is read from the view model before DataContext is cleared, because
            // it cannot be read afterwards.
            base.OnClosing(e);
            var editorWindowVm = DataContext as ObjectCounterEditorWindowViewModel;
            DialogResult = editorWindowVm?.DialogResult;
            editorWindowVm?.Cleanup();
            // Clearing DataContext detaches the bindings from the view model that was just cleaned
            // up.
            DataContext = null;
        }
    }
}
