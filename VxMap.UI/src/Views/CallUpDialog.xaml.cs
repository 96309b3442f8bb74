/*
 * Code-behind for the call-up dialog that moves keyboard focus into its number text box when the
 * dialog shows, and gives focus back to the element focused before when it hides.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VxMap.UI.Views
{
    public partial class CallUpDialog : UserControl
    {
        private IInputElement previousInputElement;

        public CallUpDialog()
        {
            InitializeComponent();

            cellCallUpNumberTextBox.IsVisibleChanged += CallUpDialog_IsVisibleChanged;
        }

        private void CallUpDialog_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Visibility == Visibility.Visible)
            {
                previousInputElement = Keyboard.FocusedElement;
                Keyboard.Focus(cellCallUpNumberTextBox);
            }
            else if (previousInputElement != null)
            {
                // If nothing had focus when the dialog opened, focus is left where it is.
                Keyboard.Focus(previousInputElement);
            }
        }
    }
}
