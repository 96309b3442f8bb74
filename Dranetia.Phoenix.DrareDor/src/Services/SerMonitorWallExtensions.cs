using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>Turns a site's monitors and monitor walls into the models the monitor wall tab edits, and back.</summary>
    public static class SerMonitorWallExtensions
    {
        public static MonitorModel ToMonitorModel(this ISerMonitor monitor) =>
            new MonitorModel { Id = monitor.Id, Name = monitor.Name, Number = monitor.Number, Layout = monitor.Layout.ToString() };

        /// <summary>The wall with each monitor where it sits; a monitor the server does not embed is known by its id only.</summary>
        public static Task<MonitorWallModel> ToMonitorWallModel(this ISerMonitorWall wall, string systemId, string systemName)
        {
            var model = new MonitorWallModel { Id = wall.Id, Name = wall.Name, SystemName = systemName, MultiSystemUniqueId = $"{systemId}:{wall.Id}" };
            foreach (var position in wall.Positions ?? new List<SerMonitorPosition>())
            {
                var monitor = position.Monitor?.ToMonitorModel() ?? new MonitorModel { Id = position.MonitorId };
                monitor.SystemId = systemId;
                model.Positions.Add(new MonitorPositionModel(monitor) { Left = position.X, Top = position.Y, Width = position.Width, Height = position.Height });
            }

            return Task.FromResult(model);
        }

        public static List<SerMonitorPosition> ToSerMonitorPositions(this ISerMonitorWall wall, IEnumerable<MonitorPositionModel> positions) =>
            positions.Select(p => new SerMonitorPosition { MonitorId = p.MonitorId, X = p.Left, Y = p.Top, Width = p.Width, Height = p.Height }).ToList();
    }
}
