/*
 * Kinds of export clip edit: changing the start, changing the end, or moving.
 */
namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    public enum ExportClipEditType
    {
        START,
        END,
        MOVE
    }
}
