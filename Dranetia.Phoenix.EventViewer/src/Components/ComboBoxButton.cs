/*
 * Makes a combo box act as a menu of actions: picking an item raises ItemClicked with that item
 * and its index, then clears the selection so the same item can be picked again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.EventViewer.Components
{
    public class ComboBoxButton : ComboBox
    {
        public static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register("ButtonContent", typeof(object), typeof(ComboBoxButton), null);

        public event EventHandler<ItemClickedEventArgs> ItemClicked;

        public ComboBoxButton()
            : base()
        {
            this.SelectionChanged += new SelectionChangedEventHandler(ComboBoxButton_SelectionChanged);

        }

        private void ComboBoxButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.SelectedItem != null)
            {
                if (ItemClicked != null)
                {
                    this.ItemClicked(this, new ItemClickedEventArgs(this.SelectedItem, this.SelectedIndex));
                }

                // Resetting to -1 raises SelectionChanged again with SelectedItem null, which the
                // check above ignores, so each pick raises ItemClicked once.
                this.SelectedIndex = -1;
            }
        }

        static ComboBoxButton()
        {
            // Overriding the default style key makes WPF look up a theme style keyed on
            // ComboBoxButton rather than the one for ComboBox.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxButton), new FrameworkPropertyMetadata(typeof(ComboBoxButton)));
        }

        public object ButtonContent
        {
            get { return GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }
    }

    /// <summary>
    /// Snapshot of the picked item and its index, read-only after construction.
    /// </summary>
    public class ItemClickedEventArgs:EventArgs
    {
        private object _selectedItem;
        private int _selectedIndex;

        public object SelectedItem
        {
            get { return _selectedItem; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        public ItemClickedEventArgs(object selectedItem, int selectedIndex)
        {
            _selectedItem = selectedItem;
            _selectedIndex = selectedIndex;
        }
    }

    
}
