/*
 * EPSG IDs: 3395 is World Mercator, 4326 is WGS 84 geographic.
 */
namespace DataTypes.Constants
{
    public static class SpatialReferences
    {
        public const int BuildingWkid = 3395;
        public const int Wgs84WkId = 4326;
    }
}
