/*
 * Whether a tab mode includes all data sources or only selected ones.
 */
namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    public enum DataSourcesToIncludeMode
    {
        ALL,
        SELECTED
    }
}
