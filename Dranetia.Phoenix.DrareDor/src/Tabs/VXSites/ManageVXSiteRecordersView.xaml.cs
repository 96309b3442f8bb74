/*
 * Saves the view-model's state when this view unloads or when the application exits while the view
 * is loaded. Loaded subscribes to Application.Exit, and Unloaded unsubscribes and then saves.
 */
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    /// <summary>
    /// Interaction logic for ManageVXSiteRecordersView.xaml
    /// </summary>
    public partial class ManageVXSiteRecordersView
    {
        public ManageVXSiteRecordersView()
        {
            InitializeComponent();
            Loaded += ManageVXSiteRecordersView_Loaded;
            Unloaded += ManageVXSiteRecordersView_Unloaded;
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveState();
        }

        private void ManageVXSiteRecordersView_Loaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Exit += Current_Exit;
        }

        private void ManageVXSiteRecordersView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing here stops a later application exit from calling back into a view that
            // is no longer shown.
            Application.Current.Exit -= Current_Exit;
            SaveState();
        }

        void SaveState()
        {
            var vm = DataContext as ManageVXSiteRecordersViewModel;
            vm?.SaveState();
        }
    }
}
