using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Places tabs in the workspace.
    /// </summary>
    public class TabWorkspaceHelper
    {
    }
}
