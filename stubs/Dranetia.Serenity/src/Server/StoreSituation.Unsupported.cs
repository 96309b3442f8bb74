// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerSituation that the
// in-memory server does not hold. Properties keep what is set; calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Resources.Custom;

    public partial class StoreSituation
    {
        public int AudibleLoopDelay { get; set; }

        public bool AudibleNotify { get; set; }

        public int AudiblePlayCount { get; set; }

        public int AutoAck { get; set; }

        public Task<bool> DeleteAudioAsync() => throw Unsupported();

        public Task<bool> SetAudioAsync(string audioFilePath) => throw Unsupported();

        public Task<bool> LinkResource(System.Collections.Generic.IList<string> resourceIds) => throw Unsupported();

        public Task<bool> UnLinkResource(System.Collections.Generic.IList<string> resourceIds) => throw Unsupported();

        public Task GetResources(Func<Dranetia.Serenity.Utils.PageData<ISerDataSource>, bool> pageCallback) => throw Unsupported();

        public Task<ISerNotifications> GetSerNotificationsCollection() => throw Unsupported();

        public bool ExpandBanner { get; set; }

        public Task<SerByteArray> GetAudioAsync(object arg0 = default, bool ensureNotNew = default) => throw Unsupported();

        public bool IsWritableFieldReadOnly(string arg0) => throw Unsupported();

        public bool Log { get; set; }

        public ISerNotifications Notifications { get; set; }

        public string OppositeSituationType { get; set; }

        public bool PopupBanner { get; set; }

        public ServiceType ServiceType { get; set; }

        public Task SetAudioAsync(ISerByteArray customAudioBinary) => throw Unsupported();

        public int Severity { get; set; }

        public System.Collections.Generic.List<int> SnoozeIntervals { get; set; }

        public string SourceDeviceId { get; set; }

        public System.Collections.Generic.IList<DeviceType> SourceDeviceTypes { get; set; }

        public bool WindowsEventLogging { get; set; }

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
