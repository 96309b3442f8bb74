// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfigEvent
    {
        int? AggregatedEventLimit { get; set; }

        bool CanEdit { get; }

        int? LocalEventLimit { get; set; }

        int? MaxEvents { get; set; }

        Task<bool> SaveAsync();

        bool? WindowsEventLogging { get; set; }
    }
}
