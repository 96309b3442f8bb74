namespace Interfaces.Enums
{
    /// <summary>
    /// How a map is drawn: raster images (Image, Standard, Rectified) or GIS maps (Arc, TPlus, Viewer); None for geodatabase drawings.
    /// </summary>
    public enum MapModes
    {
        Image,
        Standard,
        Rectified,
        Arc,
        TPlus,
        Viewer,
        None
    }
}
