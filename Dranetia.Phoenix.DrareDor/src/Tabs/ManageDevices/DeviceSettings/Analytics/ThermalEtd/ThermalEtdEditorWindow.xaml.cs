/*
 * Code-behind for the ThermalEtd editor dialog. Its only logic runs on close: it copies the view
 * model's save result into DialogResult and then detaches the view model.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using System;
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd
{
    /// <summary>
    /// Interaction logic for ThermalEtdEditorWindow.xaml
    /// </summary>
    public partial class ThermalEtdEditorWindow : LargeHighVisibilityDialog
    {
        public ThermalEtdEditorWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            try
            {
                if (DataContext is ThermalEtdEditorWindowViewModel vm)
                {
                    // A result recorded by a save attempt wins; otherwise the base ViewModel's
                    // DialogResult is used, which may be null.
                    DialogResult = vm.ExplicitDialogResult != null ? vm.ExplicitDialogResult : ViewModel?.DialogResult;

                    Log.Debug($"Closing {Title}");

                    vm.Cleanup();
                    // Cleanup runs while the view model is still the DataContext, and clearing it
                    // afterwards stops bindings from reaching it.
                    DataContext = null;
                }
            }
            catch (InvalidOperationException) { } // InvalidOperationException is thrown if this control is not shown and we call close()
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
