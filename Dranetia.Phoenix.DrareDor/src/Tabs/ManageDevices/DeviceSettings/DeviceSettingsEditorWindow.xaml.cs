/*
 * Code-behind for a settings editor window that, once loaded, uses MoveWindowHelper to keep itself
 * on the visible workspace.
 */
using System.Windows;

using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    /// <summary>
    /// Interaction logic for DeviceSettingsEditorWindow.xaml
    /// </summary>
    public partial class DeviceSettingsEditorWindow
    {
        public DeviceSettingsEditorWindow()
        {
            InitializeComponent();
            // The placement check waits for Loaded, after WPF has laid the window out, rather than
            // running in the constructor.
            Loaded += DeviceSettingsEditorWindow_Loaded;
        }

        private void DeviceSettingsEditorWindow_Loaded(object sender, RoutedEventArgs e)
        {
            new MoveWindowHelper(this, false).EnsureWindowOnWorkspace(true);
        }
    }
}
