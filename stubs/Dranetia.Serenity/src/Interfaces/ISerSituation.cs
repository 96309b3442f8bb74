// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Resources.Custom;

    public interface ISerSituation
    {
        bool AckNeeded { get; set; }

        int AudibleLoopDelay { get; set; }

        bool AudibleNotify { get; set; }

        int AudiblePlayCount { get; set; }

        int AutoAck { get; set; }

        Task<bool> DeleteAsync();

        Task DeleteAudioAsync();

        bool ExpandBanner { get; set; }

        Task<SerByteArray> GetAudioAsync(object arg0 = default, bool ensureNotNew = default);

        bool IsWritableFieldReadOnly(string arg0);

        ISerLog Log { get; set; }

        string Name { get; set; }

        ISerNotifications Notifications { get; }

        bool Notify { get; set; }

        object OppositeSituationType { get; set; }

        object PopupBanner { get; set; }

        Task<bool> SaveAsync();

        ServiceType ServiceType { get; }

        Task SetAudioAsync(ISerByteArray customAudioBinary);

        object Severity { get; set; }

        string SituationType { get; set; }

        object SnoozeIntervals { get; set; }

        string SourceDeviceId { get; set; }

        System.Collections.Generic.IList<DeviceType> SourceDeviceTypes { get; }

        object WindowsEventLogging { get; set; }
    }
}
