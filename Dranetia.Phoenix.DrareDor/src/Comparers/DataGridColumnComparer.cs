/*
 * Compares data grid rows for one column and gives a comparer for each sort direction. Descending
 * wraps this comparer in an InvertedComparer, which swaps the arguments. Null rows sort first. A
 * value comparer marked as ISourceObjectComparer receives the whole rows. Any other comparer
 * receives the column values read through SortMemberPath.
 */
using System.Collections;
using System.Windows.Controls;


namespace Dranetia.Phoenix.DrareDor.Comparers
{
    /// <summary>
    /// Marker interface that makes DataGridColumnComparer pass whole row objects instead of column
    /// values.
    /// </summary>
    public interface ISourceObjectComparer : IComparer { };

    public class DataGridColumnComparer : IComparer
    {
        private readonly IComparer _valueComparer;
        private readonly DataGridColumn _column;
        private readonly InvertedComparer _inverted;

        public DataGridColumnComparer(IComparer valueComparer, DataGridColumn column)
        {
            _valueComparer = valueComparer;
            _column = column;
            // Built once and shared, so Descending always returns the same wrapper around this
            // instance.
            _inverted = new InvertedComparer(this);
        }

        public IComparer Ascending => this;

        public IComparer Descending => _inverted;

        int IComparer.Compare(object value1, object value2)
        {
            // This is a reference check, so it also covers two nulls.
            if (value1 == value2)
            {
                return 0;
            }

            if (value1 == null)
            {
                return -1;
            }

            if (value2 == null)
            {
                return 1;
            }
            if (this._valueComparer is ISourceObjectComparer)
            { 
                return (_valueComparer as ISourceObjectComparer).Compare(value1, value2);

            }
            // Reflection by SortMemberPath, so the path must name a property of the row type.
            var p1Value = value1.GetType().GetProperty(_column.SortMemberPath).GetValue(value1);
            var p2Value = value1.GetType().GetProperty(_column.SortMemberPath).GetValue(value2);
            return _valueComparer.Compare(p1Value, p2Value);
        }
    }
}
