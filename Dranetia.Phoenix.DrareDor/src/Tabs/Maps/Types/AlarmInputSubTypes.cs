/*
 * Names the alarm input subtypes; ALARM's value is uppercase "ALARM", unlike the mixed-case
 * others.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    public static class AlarmInputSubTypes
    {
        public const string ALARM = nameof(ALARM);
        public const string FIRE = "Fire";
        public const string UNKNOWN = "UnknownAlarmInput";
    }
}
