using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Turns the server's monitor into the client's model of it.
    /// </summary>
    public static class MonitorExtensions
    {
        public static MonitorModel ToMonitorModel(this ISerMonitor monitor) => new MonitorModel(monitor);
    }
}
