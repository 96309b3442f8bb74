using System.Collections;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// Something whose selection can be set from a list of items (a list control or the view model behind it).
    /// </summary>
    public interface ISelectItems
    {
        void SelectItems(IList selectedItems);
    }
}
