/*
 * Keeps the view's RulesViewModel across unload and reload by parking it in a field and clearing
 * DataContext while unloaded, then restoring it on the next load. Whenever the rule-name box's
 * visibility changes while this view is visible, the box is focused and its text selected.
 */
using Dranetia.Phoenix.Common.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules
{
    public partial class CreateAndEditRulesView : UserControl
    {
        RulesViewModel _savedDataContext;

        public CreateAndEditRulesView()
        {
            InitializeComponent();

            Loaded += CreateAndEditRulesView_Loaded;
            Unloaded += CreateAndEditRulesView_Unloaded;

            ruleNameTextBox.IsVisibleChanged += RuleNameTextBox_IsVisibleChanged;
        }

        private void CreateAndEditRulesView_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                DataContext = _savedDataContext;
            }
            else
            {
                // A DataContext that is not a RulesViewModel is stored as null here, so a later
                // load with no context would restore null.
                _savedDataContext = DataContext as RulesViewModel;
            }
        }

        private void CreateAndEditRulesView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is RulesViewModel)
            {
                _savedDataContext = DataContext as RulesViewModel;
                DataContext = null;
            }
        }

        private void RuleNameTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                ruleNameTextBox.DispatcherFocus(ruleNameTextBox.Dispatcher);
                ruleNameTextBox.SelectAll();
            }
        }
    }
}
