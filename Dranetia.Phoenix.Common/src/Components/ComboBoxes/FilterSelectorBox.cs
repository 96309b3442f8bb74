using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Components.ComboBoxes
{
    /// <summary>
    /// An editable combo box whose picked item goes to ItemSelectedCommand as ItemSelectedEventArgs.
    /// </summary>
    public class FilterSelectorBox : ComboBox
    {
        public static readonly DependencyProperty ItemSelectedCommandProperty =
            DependencyProperty.Register(nameof(ItemSelectedCommand), typeof(ICommand), typeof(FilterSelectorBox));

        private InputEventArgs _lastInput;

        public FilterSelectorBox()
        {
            IsEditable = true;
        }

        /// <summary>Raised with the same arguments as ItemSelectedCommand (views that handle it in code-behind).</summary>
        public event System.EventHandler<ItemSelectedEventArgs> ItemSelected;

        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            _lastInput = e;
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            _lastInput = e;
            base.OnPreviewMouseDown(e);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem == null)
            {
                return;
            }

            var args = new ItemSelectedEventArgs(SelectedItem, _lastInput);
            ItemSelected?.Invoke(this, args);
            if (ItemSelectedCommand?.CanExecute(args) == true)
            {
                ItemSelectedCommand.Execute(args);
            }

            if (args.CloseDropDown)
            {
                IsDropDownOpen = false;
            }
        }
    }
}
