// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerConfigPtz
    {
        bool CanEdit { get; }

        PtzControlProtocol Protocol { get; set; }

        Task<bool> SaveAsync();
    }
}
