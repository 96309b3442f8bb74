/*
 * Kinds of file entry: normal, update or report.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public enum FileInfoType
    {
        NORMAL,
        UPDATE,
        REPORT
    }
}
