// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfigExport
    {
        bool CanEdit { get; }

        bool ForceProtect { get; set; }

        string Protect { get; set; }

        Task<bool> SaveAsync();
    }
}
