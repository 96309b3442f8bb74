/*
 * Converts model geometries to Esri geometries. Points become WGS84 map points with longitude as x
 * and latitude as y, polygons are built from their mapped points, and any other geometry type
 * raises NotSupportedException.
 */
using Esri.ArcGISRuntime.Geometry;
using System;
using System.Linq;
using VxMap.API.Models.Geometry;
using EsriGeometry = Esri.ArcGISRuntime.Geometry;
using VxMapGeometry = VxMap.API.Models.Geometry;

namespace EsriImpl.Mappers
{
    public class EsriGeometryMapper
    {
        public EsriGeometry.Geometry Map(VxMapGeometry.Geometry sourceGeometry)
        {
            switch (sourceGeometry)
            {
                case VxMapGeometry.MapPoint srcMapPoint:
                    return Map(srcMapPoint);
                case VxMapGeometry.Polygon srcPolygon:
                    return Map(srcPolygon);
            }

            throw new NotSupportedException($"Mapping from {sourceGeometry.GetType()} to Esri Geometry unknown.");
        }

        public EsriGeometry.MapPoint Map(VxMapGeometry.MapPoint srcMapPoint)
        {
            return new EsriGeometry.MapPoint(srcMapPoint.Longitude, srcMapPoint.Latitude, SpatialReferences.Wgs84);
        }

        public EsriGeometry.Polygon Map(VxMapGeometry.Polygon srcPolygon)
        {
            // Each vertex goes through the point overload, so every vertex is a WGS84 point.
            return new EsriGeometry.Polygon(srcPolygon.Points.Select(Map));
        }
    }
}
