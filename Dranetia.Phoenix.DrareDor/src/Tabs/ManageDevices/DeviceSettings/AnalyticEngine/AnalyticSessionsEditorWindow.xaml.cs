/*
 * On closing, copies the view model's result into DialogResult, has the view model clean up, then
 * detaches it.
 */
using System.ComponentModel;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    /// <summary>
    /// Interaction logic for AnalyticSessionsEditorWindow.xaml
    /// </summary>
    public partial class AnalyticSessionsEditorWindow : LargeHighVisibilityDialog
    {
        public AnalyticSessionsEditorWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // record close reason
            var viewModel = DataContext as AnalyticSessionsEditorWindowViewModel;
            // When DataContext is not this view model type, the null-conditional yields null,
            // leaving DialogResult unset.
            DialogResult = viewModel?.DialogResult;
            viewModel?.Cleanup();
            // Clearing DataContext after Cleanup drops the window's bindings to the view model.
            DataContext = null;
        }
    }
}
