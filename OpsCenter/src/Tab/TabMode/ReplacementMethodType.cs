/*
 * Whether sequenced cells are replaced one at a time or the whole grid at once.
 */
namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    public enum ReplacementMethodType
    {
        ONE_AT_A_TIME,
        FULL_GRID_AT_ONCE
    }
}
