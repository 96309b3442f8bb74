/*
 * Code-behind for a list of predefined tab grid layouts shown in a popup. A left mouse-up or the
 * Return key both lead to SelectItem, which runs the view model's LayoutChangedCommand for the
 * selected layout and then raises ClosePopup. The view model is taken from DataContext, so the
 * command only runs when that context is a TabGridLayoutsViewModel.
 */
using Dranetia.Phoenix.Common.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Tab.Toolbar
{
    /// <summary>
    /// Interaction logic for TabGridLayoutsView.xaml
    /// </summary>
    public partial class TabGridLayoutsView
    {
        public TabGridLayoutsView()
        {
            InitializeComponent();
            Loaded += TabGridLayoutsView_Loaded;
            Unloaded += TabGridLayoutsView_Unloaded;
        }

        private void TabGridLayoutsView_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the selection each time the view loads, so the list opens with no layout
            // preselected.
            layoutsListBox.SelectedItem = null;
        }

        private void TabGridLayoutsView_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Raised at the end of every SelectItem call, whether or not a layout was applied or even
        /// selected.
        /// </summary>
        public event EventHandler ClosePopup;

        private void layoutsListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SelectItem(true);
        }

        private void layoutsListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Keyboard selection applies the layout without the hover check that mouse clicks
                // need.
                SelectItem(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A mouse click applies the layout only if the pointer is over the selected item's
        /// container. A mouse-up over empty list space or elsewhere then closes the popup without
        /// applying the earlier selection.
        /// </summary>
        private void SelectItem(bool mouseClick)
        {
            var model = layoutsListBox.SelectedItem as TabDefinitionModel;
            if (model != null)
            {
                var execute = !mouseClick;
                if (mouseClick)
                {
                    var listBoxItem = layoutsListBox.ItemContainerGenerator.ContainerFromItem(model) as ListBoxItem;
                    // The container can be null for an item that has no generated container, which
                    // counts as not hovered.
                    if (listBoxItem?.IsMouseOver == true)
                    {
                        execute = true;
                    }
                }

                if (execute)
                {
                    var tabGridLayoutsViewModel = DataContext as TabGridLayoutsViewModel;
                    tabGridLayoutsViewModel?.LayoutChangedCommand.ExecuteIfCan(model);
                }
            }

            ClosePopup?.Invoke(this, EventArgs.Empty);
        }
    }
}
