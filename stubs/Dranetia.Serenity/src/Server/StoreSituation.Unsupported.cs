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

        public bool ExpandBanner { get; set; }

        public bool Log { get; set; }

        public string OppositeSituationType { get; set; }

        public bool PopupBanner { get; set; }

        public ServiceType ServiceType { get; set; }

        public int Severity { get; set; }

        public System.Collections.Generic.List<int> SnoozeIntervals { get; set; }

        public string SourceDeviceId { get; set; }

        public System.Collections.Generic.IList<DeviceType> SourceDeviceTypes { get; set; }

        public bool WindowsEventLogging { get; set; }

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
