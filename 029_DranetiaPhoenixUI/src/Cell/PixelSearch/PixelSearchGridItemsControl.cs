using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public class PixelSearchGridItemsControl : ItemsControl
    {
        /// <summary>
        /// Wraps every item in a GridTile, so PixelSearchGrid hit testing finds selectable tiles.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridTile();
        }
    }
}
