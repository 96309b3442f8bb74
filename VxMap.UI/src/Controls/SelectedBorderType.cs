/*
 * Lists the border shapes a selected control can use, or none.
 */
using System.Windows;
using System.Windows.Controls;

namespace VxMap.UI.Controls
{
    internal enum SelectedBorderType
    {
        None,
        Ellipse,
        Rectangle
    }
}
