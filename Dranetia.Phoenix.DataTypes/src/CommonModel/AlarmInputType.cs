// Kept in the data types assembly so that the server SDK's interfaces and the common library name one type.
namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The kind of an alarm input.</summary>
    public enum AlarmInputType
    {
        NotSet,
        Supervised,
        Unsupervised,
        ALARM,
        FIRE,
        Intrusion,
        Unknown = NotSet,
        Fire = FIRE,
        FireAlarm = FIRE,
        External,
        AuxiliaryIO,
        Alarm = ALARM,
        Unkwown = NotSet
    }
}
