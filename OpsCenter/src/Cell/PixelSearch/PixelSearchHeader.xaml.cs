/*
 * Each time the event list drop-down opens, scrolls its list box so that the view model's current
 * clip is visible. The handler is attached once in the constructor. It needs a
 * PixelSearchViewModel as DataContext; otherwise it logs a warning and does nothing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public partial class PixelSearchHeader
    {
        public PixelSearchHeader()
        {
            InitializeComponent();

            eventListButton.DropDownContextMenu.Opened += DropDownContextMenu_Opened;
        }

        private void DropDownContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is PixelSearchViewModel viewModel))
            {
                Log.Warn("No ViewModel or incorrect type.");
                return;
            }

            // First throws if the menu has no DranetiaListBox among its visual children.
            var listBox = ((ContextMenu) sender).FindVisualChildren<DranetiaListBox>().First();
            var selectedItem = viewModel.GetCurrentClip();

            if (selectedItem == null)
            {
                return;
            }

            listBox.ScrollIntoView(selectedItem);
        }
    }
}
