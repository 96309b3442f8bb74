/*
 * A Border that serves as one tile of a square grid and stores a selection flag and the grid size.
 * Whenever the size changes, it draws only its top and left edges, plus bottom or right on the
 * last row or column, so neighbouring tiles share single lines.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public class GridTile : Border
    {
        /// <summary>
        /// Only stored here; nothing in this class reacts to changes.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
                            DependencyProperty.Register("IsSelected", typeof(bool), typeof(GridTile), new PropertyMetadata(false));

        /// <summary>
        /// The callback runs only when the size changes. Grid.Row and Grid.Column must already be
        /// set by then, and moving the tile afterwards does not recompute its border.
        /// </summary>
        public static readonly DependencyProperty SquareGridSizeProperty =
                            DependencyProperty.Register("SquareGridSize", typeof(int), typeof(GridTile), new PropertyMetadata(0, OnSquareGridSizeChanged));

        public GridTile()
        {
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public int SquareGridSize
        {
            get { return (int)GetValue(SquareGridSizeProperty); }
            set { SetValue(SquareGridSizeProperty, value); }
        }

        private static void OnSquareGridSizeChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var item = (GridTile)d;
            // Example: in a 3×3 grid, the tile at row 2, column 1 ends with Thickness(1, 1, 0, 1),
            // while the tile at row 2, column 2 gets (1, 1, 1, 1).
            var gridTileBorder = new Thickness(1, 1, 0, 0);
            int columnIndex = Grid.GetColumn(item);
            int rowIndex = Grid.GetRow(item);

            // The last tiles in column and row also get a bottom or right border to close the outer edge of the grid
            if (rowIndex == (item.SquareGridSize - 1))
            {
                gridTileBorder.Bottom = 1;
            }

            if (columnIndex == (item.SquareGridSize - 1))
            {
                gridTileBorder.Right = 1;
            }

            item.BorderThickness = gridTileBorder;
        }
    }
}
