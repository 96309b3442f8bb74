namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Tick Types for Timeline Controls and their ability to contain TickMarks
    /// </summary>
    public enum TickType
    {
        /// <summary>
        /// Denotes a Minor Tick Type
        /// </summary>
        MINOR,
        /// <summary>
        /// Denotes a Major Tick Type
        /// </summary>
        MAJOR  //can contain MINOR / MAJOR
    }
}
