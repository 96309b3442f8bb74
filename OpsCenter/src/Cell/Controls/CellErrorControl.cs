using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell.Controls
{
    /// <summary>
    /// Represents the control that is displayed on a cell when the stream has errored.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.ContentControl" />
    public class CellErrorControl : ContentControl
    {
        /// <summary>
        /// Initializes static members of the <see cref="CellErrorControl"/> class.
        /// </summary>
        static CellErrorControl()
        {
            // This makes the control look up its implicit theme style by its own type rather than
            // ContentControl's; without it the template defined for CellErrorControl is never
            // applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CellErrorControl),
                                                     new FrameworkPropertyMetadata(typeof(CellErrorControl)));
        }
    }
}
