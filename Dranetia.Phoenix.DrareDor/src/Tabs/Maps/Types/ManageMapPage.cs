/*
 * Identifies which page of map management is shown: map selection or editing.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    public enum ManageMapPage
    {
        SelectMap,
        EditMap
    }
}
