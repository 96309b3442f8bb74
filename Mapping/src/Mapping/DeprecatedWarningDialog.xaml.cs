/*
 * Code-behind for a draggable warning window that saves a "don't show again" choice to user
 * settings when it closes.
 */
using System.Windows;

namespace Mapping
{
    public partial class DeprecatedWarningDialog : Window
    {
        public DeprecatedWarningDialog()
        {
            InitializeComponent();
            Closed += DeprecatedWarningDialog_Closed;
        }

        /// <summary>
        /// Runs on every close; a checked box saves ShowDeprecatedWarning as false, while unchecked
        /// or indeterminate saves true.
        /// </summary>
        private void DeprecatedWarningDialog_Closed(object sender, System.EventArgs e)
        {
            Properties.Settings.Default.ShowDeprecatedWarning = dontShowAgainCheckBox.IsChecked != true;
            Properties.Settings.Default.Save();
        }

        private void DeprecatedWarningDialog_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                DragMove();
            }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
