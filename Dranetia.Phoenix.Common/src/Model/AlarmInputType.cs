namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The kind of an alarm input.</summary>
    public enum AlarmInputType
    {
        NotSet,
        Supervised,
        Unsupervised,
        ALARM,
        FIRE
    }
}
