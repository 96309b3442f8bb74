// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Serenity.Enums;
    using System.Threading.Tasks;

    public interface ISerAlarmInput
    {
        AlarmInputType AlarmType { get; set; }

        string Description { get; set; }

        ISerDevice EmbeddedDevice { get; }

        Task<ISerDevice> GetDeviceAsync();

        string Id { get; }

        string Name { get; set; }

        Task<bool> SaveAsync();

        AlarmState State { get; }
    }
}
