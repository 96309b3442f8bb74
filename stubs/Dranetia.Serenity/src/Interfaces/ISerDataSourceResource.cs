// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerDataSourceResource
    {
        string Name { get; }

        int Number { get; }

        string ResourceId { get; }

        string SystemId { get; }
    }
}
