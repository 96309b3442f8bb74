using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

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

        /// <summary>Binds the tile's selection to its zone's, both ways, so a drag over the grid selects the zones.</summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            BindingOperations.SetBinding(element, GridTile.IsSelectedProperty, new Binding(nameof(Zone.IsSelected)) { Source = item, Mode = BindingMode.TwoWay });
        }
    }
}
