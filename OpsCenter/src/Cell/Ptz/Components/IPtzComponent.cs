/*
 * Base for PTZ components: a CommandExecuted event and a list of error conditions.
 */
using System;
using System.Collections.Generic;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IPtzComponent
    {
        event EventHandler CommandExecuted;
        IList<PtzErrorCondition> ErrorConditions { get; }
    }
}
