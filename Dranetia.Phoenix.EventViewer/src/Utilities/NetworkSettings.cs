using System.Configuration;

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    /// <summary>
    /// The plug-in's connection settings, from the appSettings of the process that hosts it (EventViewer.CoreAddress,
    /// EventViewer.Port, EventViewer.UseSSL, EventViewer.UseMatchCameraName); unset keys keep the defaults.
    /// </summary>
    public class NetworkSettings
    {
        public NetworkSettings()
        {
            var settings = ConfigurationManager.AppSettings;
            CoreAddress = settings["EventViewer.CoreAddress"] ?? "127.0.0.1";
            Port = int.TryParse(settings["EventViewer.Port"], out var port) ? port : 443;
            UseSSL = !bool.TryParse(settings["EventViewer.UseSSL"], out var ssl) || ssl;
            UseMatchCameraName = bool.TryParse(settings["EventViewer.UseMatchCameraName"], out var match) && match;
        }

        public string CoreAddress { get; set; }

        public int Port { get; set; }

        public bool UseSSL { get; set; }

        public bool UseMatchCameraName { get; set; }
    }
}
