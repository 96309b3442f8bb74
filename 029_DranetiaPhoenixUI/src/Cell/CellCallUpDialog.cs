using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The call-up dialog of a cell (type a source number to show it).
    /// </summary>
    public class CellCallUpDialog : SeObservableObject
    {
    }
}
