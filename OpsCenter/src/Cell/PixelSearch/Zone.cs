/*
 * Models one cell of a square selection grid as a bindable object whose Row, Column and IsSelected
 * setters go through Set, and can build a whole grid of unselected zones on demand.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    /// <summary>
    /// The debugger view reads the public fields directly.
    /// </summary>
    [DebuggerDisplay("({_row},{_column}): IsSelected={_isSelected}")]
    public class Zone : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Writing these public fields directly bypasses Set, unlike writing through the properties
        /// below.
        /// </summary>
        public int _row;
        public int _column;
        public bool _isSelected;

        public Zone(int row, int column)
        {
            // These assignments go through the properties, so Set runs during construction too,
            // while IsSelected keeps its default of false.
            Row = row;
            Column = column;
        }

        public int Row
        {
            get { return _row; }
            set { Set(ref _row, value); }
        }

        public int Column
        {
            get { return _column; }
            set { Set(ref _column, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }

        /// <summary>
        /// Lazily yields gridSize squared zones in row-major order, e.g. 3 gives
        /// (0,0),(0,1),(0,2),(1,0)...; zero or negative yields none.
        /// </summary>
        public static IEnumerable<Zone> BuildForSquareGrid(int gridSize)
        {
            // Nothing is built until enumeration, and each enumeration creates new Zone objects.
            for (int row = 0; row < gridSize; row++)
            {
                for (int col = 0; col < gridSize; col++)
                {
                    yield return new Zone(row, col);
                }
            }
        }
    }
}
