using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    /// <summary>
    /// A pixel search that is running.
    /// </summary>
    public class PixelSearchOperation
    {
    }
}
