// Stand-in for the video server's client SDK (Dranetia.Serenity): the state of an alarm input.
namespace Dranetia.Serenity.Enums
{
    public enum AlarmState
    {
        UNKNOWN,
        ACTIVE,
        INACTIVE,
        On = ACTIVE,
    }
}
