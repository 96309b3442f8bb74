/*
 * Declares directional cell navigation for a tab, a call that stops navigating, and a lookup that
 * returns the selected cell view model.
 */
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Provides cell navigation.
    /// </summary>
    public interface ITabCapabilityNavigation : ITabCapability
    {
        void NavigateLeft();
        void NavigateRight();
        void NavigateUp();
        void NavigateDown();
        void NavigateStop();
        CellViewModelBase FindSelected();
    }
}
