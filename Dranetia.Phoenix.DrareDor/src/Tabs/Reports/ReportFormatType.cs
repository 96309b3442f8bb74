using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Report formats.
    /// </summary>
    public enum ReportFormatType
    {
        /// <summary>
        /// CSV output.
        /// </summary>
        [Description("CSV")]
        CSV,
    }
}
