namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Whether a device (or data source) is online as the local toolbox sees it and as its site's server sees it,
    /// for the status list of the device settings.
    /// </summary>
    public class DataSourceInfoStatusModel
    {
        public DataSourceInfoStatusModel(bool isToolboxOnline, bool isServerOnline, string siteId)
        {
            IsToolboxOnline = isToolboxOnline;
            IsServerOnline = isServerOnline;
            SiteId = siteId;
        }

        public bool IsToolboxOnline { get; }

        public bool IsServerOnline { get; }

        public string SiteId { get; }
    }
}
