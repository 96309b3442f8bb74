namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    /// <summary>
    /// None is treated the same as Top when only the Top sub cell shows immersive video.
    /// </summary>
    public enum SubCell
    {
        None,
        Top,
        Bottom,

        // The names the client's cells use: the PTZ view is the bottom sub-cell, and a point on the divider is in none.
        PtzView = Bottom,
        Divider = None,

        // The export player's names: clicks and drags go to the PTZ view (the "wall"), below the divider; the other cell lies above it.
        WALL = Bottom,
        BOTTOM_CELL = Top
    }
}
