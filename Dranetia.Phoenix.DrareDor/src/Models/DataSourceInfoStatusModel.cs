namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Whether a device (or data source) is online as the local toolbox sees it and as its site's server sees it,
    /// for the status list of the device settings.
    /// </summary>
    public class DataSourceInfoStatusModel
    {
        public DataSourceInfoStatusModel(bool isToolboxOnline, bool isServerOnline, string siteId = null)
        {
            IsToolboxOnline = isToolboxOnline;
            IsServerOnline = isServerOnline;
            SiteId = siteId;
        }

        public bool IsToolboxOnline { get; }

        public bool IsServerOnline { get; }

        public string SiteId { get; }

        /// <summary>Available when the toolbox or the site's server sees it online, else offline.</summary>
        public Dranetia.Phoenix.Interfaces.Tooltip.ToolTipCameraStatus Status => IsToolboxOnline || IsServerOnline
            ? Dranetia.Phoenix.Interfaces.Tooltip.ToolTipCameraStatus.AVAILABLE
            : Dranetia.Phoenix.Interfaces.Tooltip.ToolTipCameraStatus.Offline;
    }
}
