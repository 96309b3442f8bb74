/*
 * Event data carrying filter text and tag names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTypes.EventArgs
{
    public class FilterEventArgs : System.EventArgs
    {
        public FilterEventArgs(string filterText, IEnumerable<string> tagNames)
        {
            FilterText = filterText;
            // A null tag list becomes an empty sequence so handlers can enumerate it directly; the
            // filter text is kept as given, even when null.
            TagNames = tagNames ?? Enumerable.Empty<string>();
        }

        public string FilterText { get;  }
        public IEnumerable<string> TagNames { get;  }
    }
}
