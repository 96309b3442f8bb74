using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// A toggle command that several cells share.
    /// </summary>
    public class ConsolidatingToggleCommand
    {
    }
}
