/*
 * Carries the new CellLayout to handlers of a layout-change event; the value is fixed at
 * construction.
 */
using System;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    public class CellLayoutChangedEventArgs : EventArgs
    {
        public CellLayoutChangedEventArgs(CellLayout layout)
        {
            Layout = layout;
        }

        public CellLayout Layout { get; }
    }
}
