/*
 * Ties a RuleTimeTablesViewModel's lifetime to the control being loaded, calling Initialize on
 * each load and Cleanup on each unload. The view model is kept in a field because unloading clears
 * DataContext, and it is restored on the next load.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Schedules
{
    public partial class RuleTimeTablesView : UserControl
    {
        /// <summary>
        /// Holds the view model while DataContext is null between an unload and the next load.
        /// </summary>
        private RuleTimeTablesViewModel _savedDataContext;

        public RuleTimeTablesView()
        {
            InitializeComponent();
            Loaded += RuleTimeTablesView_Loaded;
            Unloaded += RuleTimeTablesView_Unloaded;
        }

        private void RuleTimeTablesView_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the kept view model only when no DataContext is set, so a newly assigned
            // one wins.
            if (DataContext == null)
            {
                DataContext = _savedDataContext;
            }

            RuleTimeTablesViewModel viewModel = DataContext as RuleTimeTablesViewModel;
            if (viewModel != null)
            {
                viewModel.Initialize();
                _savedDataContext = viewModel;
            }
        }

        private void RuleTimeTablesView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                DataContext = _savedDataContext;
            }

            RuleTimeTablesViewModel viewModel = DataContext as RuleTimeTablesViewModel;
            if (viewModel != null)
            {
                viewModel.Cleanup();
                _savedDataContext = viewModel;
                // Clears DataContext while unloaded; the Loaded handler puts the kept view model
                // back.
                DataContext = null;
            }
        }
    }
}
