using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// The expander that holds the filters above a list; it starts expanded.
    /// </summary>
    public class FilterExpander : Expander
    {
        public FilterExpander()
        {
            IsExpanded = true;
        }
    }
}
