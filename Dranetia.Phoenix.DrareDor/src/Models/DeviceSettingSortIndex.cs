/*
 * Device setting groups with display labels. Their numeric values set the order in which the
 * groups appear.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Values run from 0 to 12 without gaps, so sorting by the numeric value gives the listed
    /// order. A new group must take its place in that sequence.
    /// </summary>
    public enum DeviceSettingSortIndex
    {
        [Description("Device Information")]
        DEVICE_INFO = 0,

        [Description("Video Configuration")]
        VIDEO_CONFIG = 1,

        [Description("Analytic Engine")]
        ANALYTIC_ENGINE = 2,

        /// <summary>
        /// The Description text is the label that is shown, so changing it renames the group
        /// without changing its position.
        /// </summary>
        [Description("TrafficXpert Configuration")]
        TRAFFICXPERT_CONFIGURATION = 3,

        [Description("Analytics")]
        ANALYTICS = 4,

        [Description("Alarms")]
        ALARMS_CONFIG = 5,

        [Description("Relays")]
        RELAYS_CONFIG = 6,

        [Description("Access Points")]
        ACCESS_POINTS = 7,

        [Description("Recording and Retention")]
        RECORDING_RETENTION = 8,

        [Description("System")]
        SYSTEM = 9,

        [Description("Tags")]
        TAGS = 10,

        [Description("User")]
        USER = 11,

        [Description("Driver")]
        DRIVER = 12
    }
}
