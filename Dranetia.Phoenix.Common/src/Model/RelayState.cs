namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The output level of a relay as the toolbox shows it.</summary>
    public enum RelayState
    {
        Unknown,
        Low,
        High,
        Active = High,
        Inactive = Low
    }
}
