using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The call-up overlay of a cell: a number typed into it calls up a camera (optionally onto a wall monitor's
    /// cell), triggers a preset or jumps to a time, as the mode says. Its data context is the cell's view model.
    /// </summary>
    public class CellCallUpDialog : UserControl, INotifyPropertyChanged
    {
        private bool _isCellCallUpOverlayVisible;
        private string _monitorNumber;
        private readonly TextBlock _warningTextBlock = new TextBlock { Foreground = Brushes.OrangeRed, Visibility = Visibility.Collapsed };

        public CellCallUpDialog()
        {
            cellCallUpNumberTextBox = new TextBox { Name = "cellCallUpNumberTextBox", MinWidth = 80 };
            cellCallUpNumberTextBox.InputBindings.Add(new KeyBinding { Key = Key.Enter });
            BindingOperations.SetBinding(cellCallUpNumberTextBox.InputBindings[0], InputBinding.CommandProperty, new Binding("CallUpMenuEnterPressedCommand"));
            BindingOperations.SetBinding(cellCallUpNumberTextBox.InputBindings[0], InputBinding.CommandParameterProperty, new Binding("Text") { Source = cellCallUpNumberTextBox });
            cellCallUpNumberTextBox.TextChanged += (s, e) => _warningTextBlock.Visibility = Visibility.Collapsed;

            duplicateNumberComboBox = new ComboBox { Name = "duplicateNumberComboBox", DisplayMemberPath = "Name" };
            duplicateNumberComboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("CallUpCameras"));
            duplicateNumberComboBox.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedCallUpCamera"));

            TriggerPresetButton = new Button { Name = "TriggerPresetButton", Content = "\u25B6" };
            TriggerPresetButton.SetBinding(Button.CommandProperty, new Binding("CallUpMenuEnterPressedCommand"));
            TriggerPresetButton.SetBinding(Button.CommandParameterProperty, new Binding("Text") { Source = cellCallUpNumberTextBox });

            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(cellCallUpNumberTextBox);
            row.Children.Add(duplicateNumberComboBox);
            row.Children.Add(TriggerPresetButton);
            var panel = new StackPanel();
            panel.Children.Add(row);
            panel.Children.Add(_warningTextBlock);
            Content = panel;
            Visibility = Visibility.Collapsed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TextBox cellCallUpNumberTextBox { get; }

        public ComboBox duplicateNumberComboBox { get; }

        public Button TriggerPresetButton { get; }

        public CallUpDialogMode CallUpMode { get; private set; }

        public bool IsShowing => IsCellCallUpOverlayVisible;

        public bool IsCellCallUpOverlayVisible
        {
            get => _isCellCallUpOverlayVisible;
            private set
            {
                _isCellCallUpOverlayVisible = value;
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged();
            }
        }

        /// <summary>The wall monitor the called-up camera goes to; empty for this cell.</summary>
        public string MonitorNumber
        {
            get => _monitorNumber;
            set
            {
                _monitorNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The cell of the wall monitor the camera goes to.</summary>
        public string CellNumber { get; set; }

        /// <summary>Opens the overlay in the mode; a digit key that opened it is its first character.</summary>
        public void Show(Key key, CallUpDialogMode callUpMode)
        {
            CallUpMode = callUpMode;
            string digit = key >= Key.D0 && key <= Key.D9 ? (key - Key.D0).ToString()
                : key >= Key.NumPad0 && key <= Key.NumPad9 ? (key - Key.NumPad0).ToString() : string.Empty;
            cellCallUpNumberTextBox.Text = digit;
            cellCallUpNumberTextBox.CaretIndex = digit.Length;
            TriggerPresetButton.Visibility = callUpMode == CallUpDialogMode.TriggerPreset ? Visibility.Visible : Visibility.Collapsed;
            _warningTextBlock.Visibility = Visibility.Collapsed;
            IsCellCallUpOverlayVisible = true;
            cellCallUpNumberTextBox.Focus();
        }

        public void Hide()
        {
            cellCallUpNumberTextBox.Text = string.Empty;
            MonitorNumber = null;
            CellNumber = null;
            IsCellCallUpOverlayVisible = false;
        }

        /// <summary>Takes the last typed character back.</summary>
        public void BackSpace()
        {
            string text = cellCallUpNumberTextBox.Text ?? string.Empty;
            if (text.Length > 0)
            {
                cellCallUpNumberTextBox.Text = text.Substring(0, text.Length - 1);
                cellCallUpNumberTextBox.CaretIndex = cellCallUpNumberTextBox.Text.Length;
            }
        }

        /// <summary>The number typed so far names the wall monitor the camera goes to; the camera number is typed next.</summary>
        public void MonitorSelect()
        {
            MonitorNumber = cellCallUpNumberTextBox.Text;
            cellCallUpNumberTextBox.Text = string.Empty;
        }

        /// <summary>The number typed so far names the cell of the wall monitor; the camera number is typed next.</summary>
        public void CellSelect()
        {
            CellNumber = cellCallUpNumberTextBox.Text;
            cellCallUpNumberTextBox.Text = string.Empty;
        }

        public void ShowWarningMessage(string message)
        {
            _warningTextBlock.Text = message;
            _warningTextBlock.Visibility = Visibility.Visible;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
