/*
 * Ties the lifetime of a RuleTriggersViewModel to the control's Loaded and Unloaded events.
 * Loading initializes the view model, and unloading cleans it up and removes it from DataContext.
 * The view model is kept in a field so a later load can reattach it and initialize it again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    /// <summary>
    /// Interaction logic for RuleTriggersView.xaml
    /// </summary>
    public partial class RuleTriggersView : UserControl
    {
        private RuleTriggersViewModel _savedDataContext;

        public RuleTriggersView()
        {
            InitializeComponent();
            Loaded += RuleTriggersView_Loaded;
            Unloaded += RuleTriggersView_Unloaded;
        }

        private void RuleTriggersView_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                DataContext = _savedDataContext;
            }

            if (DataContext is RuleTriggersViewModel viewModel)
            {
                viewModel.Initialize();
                _savedDataContext = viewModel;
            }
        }

        private void RuleTriggersView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                DataContext = _savedDataContext;
            }

            if (DataContext is RuleTriggersViewModel viewModel)
            {
                viewModel.Cleanup();
                _savedDataContext = viewModel;
                // Because DataContext is cleared here, the Loaded handler must restore it from the
                // saved field on the next load.
                DataContext = null;
            }
        }
    }
}
