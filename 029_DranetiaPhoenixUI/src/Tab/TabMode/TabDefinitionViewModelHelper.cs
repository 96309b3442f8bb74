using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Builds the view models of tab definitions.
    /// </summary>
    public class TabDefinitionViewModelHelper
    {
    }
}
