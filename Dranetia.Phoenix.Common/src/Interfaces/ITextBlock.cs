using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// The parts of a text block that a trimming helper works on: its inlines, its measured size
    /// and its tooltip.
    /// </summary>
    public interface ITextBlock
    {
        ICollection<Inline> Inlines { get; }

        Size DesiredSize { get; }

        object ToolTip { get; set; }

        void Measure(Size size);
    }
}
