using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Core.Commands
{
    /// <summary>
    /// A keyboard shortcut and the action it runs.
    /// </summary>
    public class KeyShortcutAction
    {
    }
}
