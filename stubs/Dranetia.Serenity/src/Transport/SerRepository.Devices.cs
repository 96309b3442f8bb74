// Stand-in for the video server's client SDK (Dranetia.Serenity): the devices and monitors across the connected
// systems.
namespace Dranetia.Serenity.Transport
{
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        private ISerDevices _devices;
        private ISerMonitors _monitors;
        private ISerEvents _events;

        public ISerDevices Devices => _devices ?? (_devices = new SerDevices(ConnectionStore));

        public ISerMonitors Monitors => _monitors ?? (_monitors = new SerMonitors(ConnectionStore));

        public ISerEvents Events
        {
            get => _events ?? (_events = new SerEvents(ConnectionStore));
            set => _events = value;
        }
    }
}
