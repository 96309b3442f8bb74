// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfigThermalEtd
    {
        bool Enabled { get; set; }

        object NormalRangeLowerBound { get; set; }

        object NormalRangeUpperBound { get; set; }

        Task<bool> SaveAsync();

        object Timeout { get; set; }
    }
}
