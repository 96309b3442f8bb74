// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerConfigMotion
    {
        bool IsMotionModeAvailable(MotionMode camera);

        int? MaxSensitivity { get; }

        int? MinSensitivity { get; }

        MotionMode? Mode { get; set; }

        Task<bool> SaveAsync();

        int? Sensitivity { get; set; }
    }
}
