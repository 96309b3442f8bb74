/*
 * Extension helpers for building a WPF Grid in code and returning it for chaining. AddColumn
 * appends a ColumnDefinition and places the element in that new column in row 0. AddChild puts an
 * element at any cell and first adds Auto-sized rows and columns until that cell exists. Because
 * AddColumn passes the index of the column it just added, the growing loops in AddChild add
 * nothing on that path.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Core
{
    [SuppressMessage("ReSharper", "RedundantCatchClause")]
    internal static class GridLayout
    {
        public static Grid AddStarColumn(this Grid grid, UIElement element, double relativeValue = 1.0)
        {
            // Star widths are relative: a column added with 2.0 gets twice the space of a column
            // added with 1.0.
            return AddColumn(grid, element, new GridLength(relativeValue, GridUnitType.Star));
        }

        /// <summary>
        /// Add column to end
        /// </summary>
        /// <param name="grid">The Grid object.</param>
        /// <param name="column">The Column to add</param>
        /// <param name="gridLength">Width Property of ColumnDefinition. Will default to GridLength.Auto if null.</param>
        public static Grid AddColumn(this Grid grid, UIElement column, GridLength? gridLength = null)
        {
            var width = gridLength ?? GridLength.Auto;

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = width
            });

            // Count - 1 is the index of the definition added just above, so each appended element
            // fills the newest column.
            return grid.AddChild(column, grid.ColumnDefinitions.Count - 1, 0);
        }

        public static Grid AddColumns(this Grid grid, params UIElement[] columns)
        {
            // Each element becomes an Auto-width column, laid out left to right in argument order.
            columns.ForEach(c => AddColumn(grid, c));
            return grid;
        }

        public static Grid AddColumns(this Grid grid, System.Collections.Generic.IEnumerable<UIElement> columns)
        {
            columns.ForEach(c => AddColumn(grid, c));
            return grid;
        }

        public static Grid AddChild<T>(this Grid grid, T uiElement, int col, int row) where T : UIElement
        {
            // For example, col 3 on a grid with no columns adds four Auto columns (indices 0 to
            // 3). Rows grow the same way below.
            while (grid.ColumnDefinitions.Count <= col)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            while (grid.RowDefinitions.Count <= row)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            // Sets the Grid.Column and Grid.Row attached properties on the element before it is
            // added, so it is placed in the right cell.
            Grid.SetColumn(uiElement, col);
            Grid.SetRow(uiElement, row);
            grid.Children.Add(uiElement);
            return grid;
        }
    }
}
