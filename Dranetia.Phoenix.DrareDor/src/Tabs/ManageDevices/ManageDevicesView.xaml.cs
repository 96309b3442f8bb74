/*
 * Hosts the device-management tab and keeps its panel state and view-model save in step. A static
 * field remembers the last value of IsDeviceSettingsPanelExpanded set on any instance, and each
 * new view starts from that value. While the view is loaded it listens for application exit, and
 * both exit and unloading call SaveState, which forwards to the ManageDevicesViewModel in
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    ///     Interaction logic for ManageDevicesView.xaml
    /// </summary>
    public partial class ManageDevicesView
    {
        /// <summary>
        /// Defaults to true, and the change callback copies each new value into the shared static
        /// field.
        /// </summary>
        public static readonly DependencyProperty IsDeviceSettingsPanelExpandedProperty =
            DependencyProperty.Register(nameof(IsDeviceSettingsPanelExpanded), typeof(bool), typeof(ManageDevicesView),
                new FrameworkPropertyMetadata(true,
                    IsDeviceSettingsPanelExpandedPropertyChanged));

        public static readonly DependencyProperty ActiveDataGridProperty =
            DependencyProperty.Register(nameof(ActiveDataGrid), typeof(CustomDataGridControl),
                typeof(ManageDevicesView), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Shared by all instances, so a recreated view reopens with the panel expanded or
        /// collapsed as it was last left.
        /// </summary>
        private static bool InitialIsDeviceSettingsPanelExpanded = true;

        public ManageDevicesView()
        {
            InitializeComponent();
            // Restores the remembered state; assigning true over the default true raises no change
            // callback, so the static field keeps its value.
            IsDeviceSettingsPanelExpanded = InitialIsDeviceSettingsPanelExpanded;
            Loaded += ManageDevicesView_Loaded;
            Unloaded += ManageDevicesView_Unloaded;


            filterExpander.CreateBindingForProperty(
            AnimationExpander.ContentComputedVerticalScrollBarVisibilityProperty,
            "ComputedVerticalScrollBarVisibility",
            filterScrollViewer);
        }

        private static void IsDeviceSettingsPanelExpandedPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            InitialIsDeviceSettingsPanelExpanded = (bool) e.NewValue;
        }

        public bool IsDeviceSettingsPanelExpanded
        {
            get => (bool) GetValue(IsDeviceSettingsPanelExpandedProperty);
            set => SetValue(IsDeviceSettingsPanelExpandedProperty, value);
        }

        #region state save/restore

        public CustomDataGridControl ActiveDataGrid
        {
            get => (CustomDataGridControl) GetValue(ActiveDataGridProperty);
            set => SetValue(ActiveDataGridProperty, value);
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveState();
        }

        private void ManageDevicesView_Loaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Exit += Current_Exit;
        }

        private void ManageDevicesView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching before saving stops the application from keeping this view referenced
            // after unload and from saving it a second time on exit.
            Application.Current.Exit -= Current_Exit;
            SaveState();
        }

        private void SaveState()
        {
            // Does nothing when DataContext is null or of another type.
            if (DataContext is ManageDevicesViewModel context) context.SaveState();
        }

        #endregion state save/restore
    }
}
