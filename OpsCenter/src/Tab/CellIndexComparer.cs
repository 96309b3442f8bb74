/*
 * Orders cell view models by their CellDefinition's Index; the non-generic Compare casts its
 * arguments and defers to the generic one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    public class CellIndexComparer : IComparer, IComparer<CellViewModelBase>
    {
        public int Compare(object x, object y)
        {
            return Compare(x as CellViewModelBase, y as CellViewModelBase);
        }

        public int Compare(CellViewModelBase x, CellViewModelBase y)
        {
            var xd = x?.CellDefinition;
            var yd = y?.CellDefinition;
            // A null cell, a null definition or equal indexes count as a tie; otherwise index 3
            // against 5 gives -1, and 5 against 3 gives 1.
            if (xd == null || yd == null || xd.Index == yd.Index)
                return 0;

            if (xd.Index > yd.Index)
                return 1;

            return -1;
        }
    }
}
