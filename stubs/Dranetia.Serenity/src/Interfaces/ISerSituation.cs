// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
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

        Task<bool> DeleteAudioAsync();

        Task<bool> SetAudioAsync(string audioFilePath);

        Task<bool> LinkResource(IList<string> resourceIds);

        Task<bool> UnLinkResource(IList<string> resourceIds);

        Task GetResources(System.Func<Dranetia.Serenity.Utils.PageData<ISerDataSource>, bool> pageCallback);

        Task<ISerNotifications> GetSerNotificationsCollection();

        bool ExpandBanner { get; set; }

        Task<SerByteArray> GetAudioAsync(object arg0 = default, bool ensureNotNew = default);

        bool IsWritableFieldReadOnly(string arg0);

        bool Log { get; set; }

        string Name { get; set; }

        ISerNotifications Notifications { get; }

        bool Notify { get; set; }

        string OppositeSituationType { get; set; }

        bool PopupBanner { get; set; }

        Task<bool> SaveAsync();

        ServiceType ServiceType { get; }

        Task SetAudioAsync(ISerByteArray customAudioBinary);

        int Severity { get; set; }

        string SituationType { get; set; }

        List<int> SnoozeIntervals { get; set; }

        string SourceDeviceId { get; set; }

        System.Collections.Generic.IList<DeviceType> SourceDeviceTypes { get; }

        bool WindowsEventLogging { get; set; }
    }
}
