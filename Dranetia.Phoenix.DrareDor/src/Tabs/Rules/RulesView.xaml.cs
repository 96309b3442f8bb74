/*
 * Ties the view model's lifetime to the view: Initialize runs on each Loaded and Cleanup on each
 * Unloaded, but only when DataContext is a RulesViewModel at that moment. Because Loaded can fire
 * again after Unloaded, Initialize may run more than once for the same view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules
{
    public partial class RulesView : UserControl
    {
        public RulesView()
        {
            InitializeComponent();

            Loaded += RulesView_Loaded;
            Unloaded += RulesView_Unloaded;
        }

        private void RulesView_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is RulesViewModel rulesViewModel)
            {
                rulesViewModel.Initialize();
            }
        }

        private void RulesView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is RulesViewModel viewModel)
            {
                viewModel.Cleanup();
            }
        }
    }
}
