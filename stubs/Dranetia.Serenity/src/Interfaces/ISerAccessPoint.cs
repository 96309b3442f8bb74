// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Phoenix.Common.Model;
    using DeviceState = Dranetia.Phoenix.Common.Model.DeviceState;
    using Dranetia.Serenity.Enums;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerAccessPoint
    {
        AccessPointType AccessType { get; set; }

        bool CanEdit { get; }

        ISerDevice EmbeddedDevice { get; }

        Task<ISerDevice> GetDevice();

        System.Threading.Tasks.Task<System.Collections.Generic.IList<Dranetia.Serenity.Resources.SerResourceRel>> GetResourceRels();

        string ID { get; }

        Task Lock(int arg0);

        string Name { get; set; }

        Task<bool> SaveAsync();

        DeviceState State { get; }

        List<AccessStatus> Status { get; }

        Task Unlock(int arg0);
    }
}
