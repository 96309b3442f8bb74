// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum ServiceType
    {
        DataSource,
        Input,
        DataStorage,
        Monitor,
        RelayOutput,
        AccessPoint,
        Device,
        ANALYTIC_EVENT_RULES,
        AlarmInput,
        SoftwareMonitor,
        Unknown,
    }
}
