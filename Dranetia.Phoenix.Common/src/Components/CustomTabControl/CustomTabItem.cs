using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components.CustomTabControl
{
    /// <summary>
    /// The container of one tab of a <see cref="CustomTabControl"/>.
    /// </summary>
    public class CustomTabItem : TabItem, ICustomTabItem
    {
    }
}
