// Stand-in for the video server's client SDK (Dranetia.Serenity): the devices of the connected systems.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerDevices
    {
        /// <summary>The devices the last request returned (null before the first).</summary>
        IList<ISerDevice> Resources { get; }

        /// <summary>The UI controller and monitor devices (the destinations of sent video) of one system, or of all.</summary>
        Task<IList<ISerDevice>> GetUiAndMonitorDevicesAsync(string deviceId = null, string systemId = null);
    }
}
