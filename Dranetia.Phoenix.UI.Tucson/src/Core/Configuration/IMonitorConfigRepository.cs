/*
 * Holds monitor configurations with their manager and orphaned decoder entries, reports decoder
 * screen rectangles and extra VNC port settings, and saves, optionally removing orphaned monitors.
 */
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    public interface IMonitorConfigRepository
    {
        MonitorConfigCollection MonitorConfigCollection { get; }
        IMonitorManager MonitorManager { get; }

        IList<MonitorConfig> OrphanedDecoders { get; }

        List<Rect> GetDecoderScreenBounds();

        string GetVncExtraPortsConfigurationString();

        void Save(bool removeOrphanedMonitors = false);
    }
}
