using System.Collections.Generic;
using DataTypes.Constants;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;

namespace VxMap.Business.Models
{
    /// <summary>
    /// The in-memory point table of a map's device markers, with the marker columns that the renderers, labels
    /// and queries read.
    /// </summary>
    public class MarkerFeatureCollectionTable : FeatureCollectionTable
    {
        public MarkerFeatureCollectionTable(SpatialReference spatialReference)
            : base(CreateFields(), GeometryType.Point, spatialReference)
        {
        }

        private static IEnumerable<Field> CreateFields()
        {
            yield return new Field(FieldType.Float64, CameraTableColumnNames.ANGLE, CameraTableColumnNames.ANGLE, 0);
            foreach (var name in new[]
            {
                CameraTableColumnNames.VX_CAMERA_NUMBER, CameraTableColumnNames.VX_RESOURCE_ID, CameraTableColumnNames.VX_RESOURCE_NAME,
                CameraTableColumnNames.VX_CAMERA_TYPE, CameraTableColumnNames.MARKER_ICON
            })
            {
                yield return new Field(FieldType.Text, name, name, 256);
            }
        }
    }
}
