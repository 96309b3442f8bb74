// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerTag
    {
        bool Folder { get; }

        string ID { get; }

        string Name { get; set; }

        string Owner { get; }

        string OwnerUPN { get; }

        string ParentId { get; set; }

        System.Collections.Generic.ICollection<string> LinkedResourceIds { get; }

        System.Threading.Tasks.Task<bool> SaveAsync();
    }
}
