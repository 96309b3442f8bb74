/*
 * Code-behind for an investigation entry in the tab list; pressing its edit button clears the
 * editing-focus flag on the TabListView that contains the entry.
 */
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Interaction logic for InvestigationListItem.xaml
    /// </summary>
    public partial class InvestigationListItem : TabListItemBase
    {
        public InvestigationListItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PreviewMouseLeftButtonDown is a tunnelling event, so this runs before the button handles
        /// the press itself, and the flag is already cleared when any click logic runs.
        /// </summary>
        private void EditTabButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var parent = this.FindVisualParent<TabListView>();
            // When the lookup returns null, nothing is changed.
            if (parent != null)
                parent.IsFocusOnIndividualEditTextBox = false;
        }
    }
}
