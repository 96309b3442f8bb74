/*
 * States the start-export dialog can show, including empty-clip cases.
 */
namespace Dranetia.Phoenix.UI.Exports
{
    public enum StartExportDialogViewMode
    {
        CONFIRMATION,
        EXPORT_STARTED,
        NO_CLIPS_SELECTED,
        NO_CLIPS_AVAILABLE
    }
}
