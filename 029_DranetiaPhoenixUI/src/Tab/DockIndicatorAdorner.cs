using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Shows where a window docks.
    /// </summary>
    public class DockIndicatorAdorner : Adorner
    {
        public DockIndicatorAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }
    }
}
