namespace Mapping
{
    /// <summary>
    /// Whether map editing starts or stops.
    /// </summary>
    public enum EditMode
    {
        Start,
        Stop
    }

    /// <summary>
    /// Sent through the MvvmLight messenger when map editing starts or stops.
    /// </summary>
    public class EditModeMessage
    {
        public EditModeMessage(EditMode mode)
        {
            Mode = mode;
        }

        public EditMode Mode { get; }
    }
}
