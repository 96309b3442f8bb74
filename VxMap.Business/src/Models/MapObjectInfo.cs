namespace VxMap.Business.Models
{
    /// <summary>
    /// What a tap on the map hit: the kind of feature and the server resource id behind it.
    /// </summary>
    public class MapObjectInfo
    {
        public MapObjectInfo(MapFeatureType mapFeatureType, string id)
        {
            MapFeatureType = mapFeatureType;
            Id = id;
        }

        public MapFeatureType MapFeatureType { get; }

        public string Id { get; }
    }
}
