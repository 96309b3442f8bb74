using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    /// <summary>
    /// Interaction logic for DeviceMotionEditorWindow.xaml
    /// </summary>
    public partial class DeviceMotionEditorWindow : LargeHighVisibilityDialog
    {
        public DeviceMotionEditorWindow()
        {
            InitializeComponent();
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            try
            {
                DeviceMotionEditorWindowViewModel vm = this.DataContext as DeviceMotionEditorWindowViewModel;
                // prefer (non-null) explicit setting rather than vm's dialog result
                if (vm != null && vm.ExplicitDialogResult.HasValue)
                {
                    // An explicit result set by the save command takes precedence over the base
                    // view model's result.
                    this.DialogResult = vm.ExplicitDialogResult;
                }
                else if (ViewModel != null)
                {
                    this.DialogResult = ViewModel.DialogResult;
                }

                Log.Debug($"Closing {Title}");
                // Cleanup runs before the data context is cleared so the video view model can
                // release its resources.
                vm.Cleanup();
                DataContext = null;
            }
            catch (InvalidOperationException)
            {
                // Eat this exception if the dialog is being closed outside of this dialog, like its parent closing
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
