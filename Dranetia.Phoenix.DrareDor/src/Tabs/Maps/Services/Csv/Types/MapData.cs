namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types
{
    /// <summary>
    /// A camera found on a map. MapName is fixed at construction and groups rows in the system
    /// report.
    /// </summary>
    class MapData
    {
        public string MapName { get; }
        public int CameraNumber { get; set; }
        public string LayerName { get; set; }
        public string BlockName { get; set; }

        /// <summary>
        /// This should ONLY by used for the EditMapView, we don't want to have an OSM "MapName"
        /// </summary>
        public MapData(string mapName = "")
        {
            MapName = mapName;
        }

        /// <summary>
        /// Copies the feature's camera, layer and block, and tags it with the map it came from.
        /// </summary>
        public MapData(Sqlite.Types.FeatureData featureData, string mapName = "") : this(mapName)
        {
            CameraNumber = featureData.CameraNumber;
            LayerName = featureData.LayerName;
            BlockName = featureData.BlockName;
        }
    }
}
