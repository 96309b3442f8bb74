/*
 * Startup creates a Plugin and keeps it in a field for the application's lifetime; on exit, a
 * PluginLog resolved from ViewModelLocator's container records a trace line marking shutdown.
 */
using PluginLogger;
using System.Windows;
using Microsoft.Practices.Unity;
using Dranetia.Phoenix.EventViewer;
using Dranetia.Phoenix.EventViewer.ViewModels;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.EventViewer {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {
        private Plugin _evPlugin;

        private void Application_Startup(object sender, StartupEventArgs e) {
            _evPlugin =
    new Plugin();
        }

        private void Application_Exit(object sender, ExitEventArgs e) {
            ViewModelLocator.Container.Resolve<PluginLog>().TraceInformation("--- Application_Exit");
        }
    }
}
