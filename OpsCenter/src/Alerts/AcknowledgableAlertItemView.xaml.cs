using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.UI.Core.Components.PopupButtons;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Interaction logic for AcknowledgableAlertItemView.xaml
    /// </summary>
    public partial class AcknowledgableAlertItemView
    {
        public AcknowledgableAlertItemView()
        {
            InitializeComponent();
            ActionBtnsBorder.IsVisibleChanged += ExpandActions_IsVisibleChanged;
        }

        /// <summary>
        /// Mirrors the action area's visibility into the alert and binds the snooze button lazily
        /// the first time it is shown.
        /// </summary>
        private void ExpandActions_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is IAlert alert)
            {
                alert.IsViewExpanded = ActionBtnsBorder.IsVisible;
            }
            if (ActionBtnsBorder.IsVisible)
            {
                // A null ItemsSource means the bindings were never set, so they are created only
                // once per view.
                if (snoozeButton.ItemsSource == null)
                {
                    snoozeButton.SetBinding(ComboBoxButton.ItemsSourceProperty, new Binding()
                    {
                        Path = new PropertyPath(nameof(IAlert.SnoozeIntervals)),
                    });
                    // The snooze button is disabled while SnoozeIntervals is null.
                    snoozeButton.SetBinding(IsEnabledProperty, new Binding()
                    {
                        Path = new PropertyPath(nameof(IAlert.SnoozeIntervals)),
                        Converter = FindResource("IsNullInvertedConverter") as IValueConverter,
                    });
                    snoozeButton.SetBinding(VisibilityProperty, new Binding()
                    {
                        Path = new PropertyPath(nameof(IAlert.IsSnoozeVisible)),
                        Converter = FindResource("BoolToVisibilityHiddenConverter") as IValueConverter,
                    });
                }

                // Runs on every show, so re-expanding a selected item scrolls it into view again.
                HandleScrollIntoView();
            }
        }

        private void HandleScrollIntoView()
        {
            // Find the item in the list box to see if it's selected.  If it is, scroll into view.
            var lbi = this.FindVisualParent<ListBoxItem>();
            // Only the selected item scrolls, so expanding unselected items does not move the
            // list.
            if (lbi?.IsSelected == true)
            {
                var parentListBox = lbi.FindVisualParent<ListBox>();
                // Do this at the end of a priority call because we want the layout for the list box to have updated to know
                // the full height.
                parentListBox?.Dispatcher.Invoke(() => parentListBox.ScrollIntoView(DataContext), DispatcherPriority.Input);
            }
        }
    }
}
