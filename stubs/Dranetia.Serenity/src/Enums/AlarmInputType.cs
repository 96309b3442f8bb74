// Stand-in for the video server's client SDK (Dranetia.Serenity): the kind of an alarm input.
namespace Dranetia.Serenity.Enums
{
    public enum AlarmInputType
    {
        Unknown,
        Fire,
        Intrusion,
        FireAlarm = Fire,
    }
}
