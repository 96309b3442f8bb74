namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    /// <summary>
    /// An option represented a map type.
    /// </summary>
    public enum MapTypeSelectionOption
    {
        /// <summary>
        /// None map type was selected.
        /// </summary>
        None = 0,

        /// <summary>
        /// Esri World Map map type was selected.
        /// </summary>
        EsriWorldMap = 1,

        /// <summary>
        /// Raster map type was selected.
        /// </summary>
        Raster = 2,

        /// <summary>
        /// Drawing (DWG) map type was selected.
        /// </summary>
        Dwg = 3,

        /// <summary>
        /// Drawing (DWG) imported into a geodatabase was selected.
        /// </summary>
        DwgGeoDb = 4
    }
}
