using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The base of the cell views.
    /// </summary>
    public class CellViewBase : UserControl
    {
    }
}
