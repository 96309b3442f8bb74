/*
 * Kinds of parent node in the counting line report source tree.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum CountingLineReportSourceParentNodeType
    {
        Device,
        Preset
    }
}
