/*
 * Members a view model exposes to an IVideoHelper, which receives it through Initialize. The
 * settable members cover error text, the spinner flag, the timestamp, the snapshot and the
 * time-jump flag. The rest are read-only inputs such as the data source id and the playback flag.
 */
using Dranetia.Phoenix.Common.Analytics;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public interface ISupportVideoHelper
    {
        string ErrorMessage { get; set; }

        bool ShowSpinner { get; set; }

        /// <summary>
        /// Current Time of the datasource.
        /// </summary>
        System.DateTime? TimeStamp { get; set; }

        BitmapSource Snapshot { get; set; }

        string VideoNotAvailableMessage { get; }

        string DataSourceId { get; }

        bool IsTimeJumpAllowed { get; set; }

        IList<AnalyticBehaviorModel> AnalyticBehaviors { get; }

        bool AllowPlayback { get; }
    }
}
