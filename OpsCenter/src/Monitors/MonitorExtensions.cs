using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Turns the server's monitor into the client's model of it.
    /// </summary>
    public static class MonitorExtensions
    {
        public static MonitorModel ToMonitorModel(this ISerMonitor monitor) => new MonitorModel(monitor);

        /// <summary>The wall of a system, with each monitor where it sits (one the server does not embed known by its id).</summary>
        public static MonitorWallModel ToMonitorWallModel(this ISerMonitorWall wall, string systemId, string systemName)
        {
            var model = new MonitorWallModel { Id = wall.Id, Name = wall.Name, SystemName = systemName, MultiSystemUniqueId = $"{systemId}:{wall.Id}" };
            foreach (var position in wall.Positions ?? new List<SerMonitorPosition>())
            {
                Common.Model.MonitorModel monitor = position.Monitor?.ToMonitorModel() ?? new Common.Model.MonitorModel { Id = position.MonitorId };
                monitor.SystemId = systemId;
                model.Positions.Add(new MonitorPositionModel(monitor) { Left = position.X, Top = position.Y, Width = position.Width, Height = position.Height });
            }

            return model;
        }
    }
}
