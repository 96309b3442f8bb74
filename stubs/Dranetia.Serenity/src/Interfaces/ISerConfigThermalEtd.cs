// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfigThermalEtd
    {
        bool Enabled { get; set; }

        double NormalRangeLowerBound { get; set; }

        double NormalRangeUpperBound { get; set; }

        Task<bool> SaveAsync();

        int Timeout { get; set; }
    }
}
