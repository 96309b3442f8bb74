namespace Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema
{
    /// <summary>
    /// Starts at 1, so a default of 0 is not a valid layout.
    /// </summary>
    public enum CellLayout
    {
        PANORAMIC_ONLY = 1,
        IMMERSIVE_ONLY,
        PANORAMIC_AND_IMMERSIVE,

        // The immersive layouts that the client's cells name.
        Quad,
        Quadruple = Quad,
        FocusRegionOfInterest,
        Dynamic,

        // The export player's names: one immersive view, or the 2x2 quad.
        Single = IMMERSIVE_ONLY,
        Layout2x2 = Quad
    }
}
