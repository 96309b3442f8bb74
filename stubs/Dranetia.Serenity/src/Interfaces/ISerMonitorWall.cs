// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerMonitorWall
    {
        bool CanDelete { get; }

        bool CanEdit { get; }

        string Name { get; set; }

        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();

        Task<bool> DeleteAsync();

        string Id { get; }

        System.Collections.Generic.List<Dranetia.Serenity.Resources.SerMonitorPosition> Positions { get; set; }
    }
}
