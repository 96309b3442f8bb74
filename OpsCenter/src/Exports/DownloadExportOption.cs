/*
 * Whether an export is downloaded on its own or with a player.
 */
namespace Dranetia.Phoenix.UI.Exports
{
    public enum DownloadExportOption
    {
        DownloadExportOnly,
        DownloadExportWithPlayer
    }
}
