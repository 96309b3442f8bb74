/*
 * Code-behind for a normal tab entry in the tab list; pressing its edit button clears the
 * editing-focus flag on the TabListView that contains the entry.
 */
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Interaction logic for TabListItem.xaml
    /// </summary>
    public partial class TabListItem : TabListItemBase
    {
        public TabListItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This handles the tunnelling preview event, so the parent's flag is reset before the
        /// button's own press handling runs.
        /// </summary>
        private void EditTabButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var parent = this.FindVisualParent<TabListView>();
            // If the item is not inside a TabListView, the lookup returns null and the press
            // leaves everything unchanged.
            if (parent != null)
                parent.IsFocusOnIndividualEditTextBox = false;
        }
    }
}
