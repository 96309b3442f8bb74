using System;
using System.Collections.Generic;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>Data sources are the same source when their IDs are equal.</summary>
    public class DataSourceIDComparer : IEqualityComparer<ISerDataSource>
    {
        public bool Equals(ISerDataSource x, ISerDataSource y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            return x != null && y != null && string.Equals(x.ID, y.ID, StringComparison.Ordinal);
        }

        public int GetHashCode(ISerDataSource obj) => obj?.ID?.GetHashCode() ?? 0;
    }
}
