// Stand-in for the video server's client SDK (Dranetia.Serenity): the devices of the connected systems.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerDevices
    {
        /// <summary>The devices loaded so far.</summary>
        IList<ISerDevice> Resources { get; }

        /// <summary>The client workstations and monitors that video can be sent to.</summary>
        Task<IList<ISerDevice>> GetUiAndMonitorDevicesAsync();
    }
}
