/*
 * Internal contract for objects that expose an ArcGIS runtime Graphic.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;

namespace EsriImpl.Models
{
    internal interface IGraphicFeatureProxy
    {
        Graphic Graphic { get; }
    }
}
