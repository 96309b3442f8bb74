// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerRelayOutput
    {
        Task ActivateRelayAsync();

        Task DeactivateRelayAsync();

        string Description { get; set; }

        bool Enabled { get; set; }

        ISerDevice EmbeddedDevice { get; }

        string Id { get; }

        string Name { get; set; }

        Task<bool> SaveAsync();

        RelayState State { get; }
    }
}
