// Kept in the data types assembly so that the server SDK's interfaces and the common library name one type.
namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The state of an alarm input.</summary>
    public enum AlarmState
    {
        Unknown,
        Normal,
        Active,
        Alarm,
        UNKNOWN = Unknown,
        ACTIVE = Active,
        INACTIVE = Normal,
        On = Active,
        Inactive = Normal
    }
}
