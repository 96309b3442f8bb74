using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    public partial class SelectEventWindow : HighVisibilityDialog
    {
        public SelectEventWindow()
        {
            InitializeComponent();
        }


        #region event handlers
        /// <summary>
        /// Keeps the CheckBox out of the indeterminate state: when a click
        /// leaves it without a value, it is set to unchecked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var checkBox = e.Source as CheckBox;
            // Only the null state is replaced. A three-state click that reaches indeterminate goes
            // to unchecked, so the box toggles between two values.
            if (!checkBox.IsChecked.HasValue)
                checkBox.IsChecked = false;
        }


        private void FilterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape empties the filter. Marking it handled stops the key from travelling further
            // up to the dialog.
            if (e.Key == Key.Escape)
            {
                (sender as System.Windows.Controls.TextBox)?.Clear();
                e.Handled = true;
            }
        }
        #endregion
    }
}
