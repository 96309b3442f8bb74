using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Unity;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Shows what a monitor of the video wall displays. While loaded it is registered with the monitor wall
    /// manager, which hands it the layouts that can be sent to the monitor and the command that sends one.
    /// </summary>
    public partial class MonitorViewer : UserControl
    {
        public static readonly DependencyProperty MonitorProperty =
            DependencyProperty.Register("Monitor", typeof(MonitorModel), typeof(MonitorViewer));

        public static readonly DependencyProperty LayoutsProperty =
            DependencyProperty.Register("Layouts", typeof(IList<TabDefinitionModel>), typeof(MonitorViewer));

        public static readonly DependencyProperty LayoutSelectedCommandProperty =
            DependencyProperty.Register("LayoutSelectedCommand", typeof(IAsyncCommand), typeof(MonitorViewer));

        private IMonitorWallManager _monitorWallManager;

        public MonitorViewer()
        {
            InitializeComponent();
            Loaded += MonitorViewer_Loaded;
            Unloaded += MonitorViewer_Unloaded;
        }

        public MonitorModel Monitor
        {
            get { return (MonitorModel)GetValue(MonitorProperty); }
            set { SetValue(MonitorProperty, value); }
        }

        public IList<TabDefinitionModel> Layouts
        {
            get { return (IList<TabDefinitionModel>)GetValue(LayoutsProperty); }
            set { SetValue(LayoutsProperty, value); }
        }

        public IAsyncCommand LayoutSelectedCommand
        {
            get { return (IAsyncCommand)GetValue(LayoutSelectedCommandProperty); }
            set { SetValue(LayoutSelectedCommandProperty, value); }
        }

        private void MonitorViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // A viewer without its monitor has no key to be registered under.
            if (Monitor == null || _monitorWallManager != null)
            {
                return;
            }
            _monitorWallManager = ViewModelLocator.Container.Resolve<IMonitorWallManager>();
            _monitorWallManager.Register(this);
        }

        private void LayoutsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (layoutsList.SelectedItem is TabDefinitionModel layout)
            {
                LayoutSelectedCommand?.Execute(new ChangeMonitorLayoutModel { Monitor = Monitor, TabDefinition = layout });
            }
        }

        private void MonitorViewer_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_monitorWallManager == null)
            {
                return;
            }
            _monitorWallManager.Unregister(this, Monitor?.Id);
            _monitorWallManager = null;
        }
    }
}
