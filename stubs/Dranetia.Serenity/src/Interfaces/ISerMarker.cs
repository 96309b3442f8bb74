// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Resources;
    using System.Threading.Tasks;

    public interface ISerMarker
    {
        int? Direction { get; }

        ISerResourceBase EmbeddedResource { get; }

        Task<ISerAccessPoint> GetLinkedAccessPoint();

        Task<ISerAlarmInput> GetLinkedAlarmInput();

        Task<ISerDataSource> GetLinkedDataSource();

        Task<ISerDrawing> GetLinkedDrawing();

        string Id { get; }

        string Name { get; }

        SerResourceRef ResourceRef { get; }

        double X { get; }

        double Y { get; }

        Task<bool> DeleteAsync();

        Task<bool> SaveAsync();
    }
}
