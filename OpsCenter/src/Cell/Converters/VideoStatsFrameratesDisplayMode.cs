namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Framerates display mode - display all reported frame rates or only rendered frame rate.
    /// </summary>
    public enum VideoStatsFrameratesDisplayMode
    {
        /// <summary>
        /// All shows every reported frame rate; RenderedOnly shows just the rendered one.
        /// </summary>
        All,
        RenderedOnly
    }
}
