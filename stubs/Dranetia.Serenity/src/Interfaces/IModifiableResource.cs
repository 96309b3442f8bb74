// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource the client may change or delete.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface IModifiableResource
    {
        bool CanEdit { get; }

        bool CanDelete { get; }

        Task<bool> SaveAsync();

        Task<bool> DeleteAsync();
    }
}
