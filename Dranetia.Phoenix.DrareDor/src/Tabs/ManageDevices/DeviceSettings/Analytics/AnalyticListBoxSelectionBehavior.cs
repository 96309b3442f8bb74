/*
 * Keeps a ListBox's selection and a bound list in step in both directions. Changes from the view
 * model arrive as a new SelectedItems value, which rebuilds the list box's selection. Changes made
 * in the list box are passed to ViewModel.SelectItems along with the list box's current selection.
 * The _ignoreChangeEvents flag stops each direction from echoing back into the other.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public class AnalyticListBoxSelectionBehavior : MemorySafeBehavior<ListBox>
    {
        /// <summary>
        /// The change callback fires only when a different list instance is assigned, not when
        /// items are added to the same list. To push a new selection, the view model must replace
        /// the list.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems",
            typeof(IList),
            typeof(AnalyticListBoxSelectionBehavior),
            new FrameworkPropertyMetadata(null, SelectedItemsPropertyChanged));

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel",
            typeof(ISelectItems),
            typeof(AnalyticListBoxSelectionBehavior),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Reentrancy guard: while one side is being updated, selection changes caused by that
        /// update are ignored.
        /// </summary>
        private bool _ignoreChangeEvents;

        protected override void OnSetup()
        {
            AssociatedObject.SelectionChanged += ListBoxSelectionChanged;
        }

        protected override void Initialize()
        {
            // Applies any SelectedItems bound before the behavior attached, since the property
            // callback returns early while AssociatedObject is null.
            ViewModelSelectionChanged();
        }

        protected override void OnCleanup()
        {
            AssociatedObject.SelectionChanged -= ListBoxSelectionChanged;
        }

        private void ListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_ignoreChangeEvents)
            {
                return;
            }

            _ignoreChangeEvents = true;
            try
            {
                // Hands over the list box's own SelectedItems collection rather than a copy.
                ViewModel.SelectItems(AssociatedObject.SelectedItems);
            }
            finally
            {
                _ignoreChangeEvents = false;
            }
        }

        private void ViewModelSelectionChanged()
        {
            if (_ignoreChangeEvents || AssociatedObject == null)
            {
                return;
            }
                

            _ignoreChangeEvents = true;
            try
            {
                // Clearing and re-adding raises SelectionChanged, which the guard swallows. A null
                // SelectedItems leaves the list box with nothing selected.
                AssociatedObject.SelectedItems.Clear();

                if (SelectedItems != null)
                {
                    foreach (var selectedItem in SelectedItems)
                        AssociatedObject.SelectedItems.Add(selectedItem);
                }
            }
            finally
            {
                // Reset in finally so that an exception while selecting does not leave both
                // directions blocked.
                _ignoreChangeEvents = false;
            }
        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        private static void SelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AnalyticListBoxSelectionBehavior)?.ViewModelSelectionChanged();
        }

        public ISelectItems ViewModel
        {
            get { return (ISelectItems)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
    }
}
