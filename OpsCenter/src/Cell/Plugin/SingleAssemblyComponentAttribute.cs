using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// Marks a component that one assembly holds.
    /// </summary>
    public sealed class SingleAssemblyComponentAttribute : Attribute
    {
    }
}
