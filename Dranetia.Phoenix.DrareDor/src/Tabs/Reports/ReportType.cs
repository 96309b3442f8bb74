/*
 * Report categories. NONE, labelled "Select Category", stands for no choice yet. Each other
 * member's Description attribute gives that report's display name.
 * IReportsManager.GetAvailableReportTypes returns lists of these values, for either the local list
 * or the full list.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public enum ReportType
    {
        [Description("Select Category")]
        NONE,

        [Description("Camera Report")]
        CAMERA,

        [Description("Device Report")]
        DEVICE,

        [Description("Event History")]
        EVENT,

        [Description("Storage Report")]
        STORAGE,

        [Description("User Report")]
        USER,

        [Description("Role Report")]
        ROLE,

        [Description("User Action Report")]
        USER_ACTION,

        [Description("Recording Gap Report")]
        RECORDING_GAP,

        [Description("Camera Role Access Report")]
        CAMERA_ROLE_ACCESS,

        [Description("System Status Report")]
        SYSTEM_STATUS,

        [Description("Counting Lines Report")]
        LINE_COUNT,

        [Description("License Report")]
        LICENSE
    }
}
