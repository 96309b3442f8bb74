// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Resources;
    using System.Threading.Tasks;

    public interface ISerMarker
    {
        float? Direction { get; set; }

        ISerResourceBase EmbeddedResource { get; }

        Task<object> GetLinkedAccessPoint();

        Task<object> GetLinkedAlarmInput();

        Task<object> GetLinkedDataSource();

        Task<object> GetLinkedDrawing();

        string Id { get; }

        string Name { get; }

        SerResourceRef ResourceRef { get; }

        float X { get; set; }

        float Y { get; set; }

        Task<bool> DeleteAsync();

        Task<bool> SaveAsync();
    }
}
