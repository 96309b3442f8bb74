/*
 * Map model for geodatabase drawings: it gives the shared GIS model a geodatabase load request and
 * a fixed spatial reference, and it sets no map mode. After the base load, each feature layer
 * among the map's operational layers is wrapped, together with the settings, in a geodatabase
 * layer. Those wrappers are disposed after the base model on Dispose.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.IO;
using Common.Logging;
using DataTypes.Filtering;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Dranetia.Serenity.Interfaces;
using Interfaces.Enums;
using VxMap.Business.Services;
using VxMap.VxAPI.Services;
using EsriImpl.Extensions;
using EsriImpl.Layers;
using EsriImpl.Models;
using EsriImpl.Renderers;

namespace VxMap.Business.Models
{
    public class GeodatabaseMapModel : GisMapModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GeodatabaseMapModel(ILogger logger, IFileIO fileIo, ISerDrawing drawing, VxRepository repository, IFeatureTooltipFactory tooltipFactory, IEsriSettings settings, RendererFactory rendererFactory)
            : base(logger, fileIo, drawing, repository, tooltipFactory, new LoadGeodatabaseRequest(drawing, repository, logger, fileIo, rendererFactory), settings, new SpatialReference(3395), rendererFactory)
        {
            Mode = MapModes.None; //geodatabase drawings don't have a mode
            GeodatabaseLayers = new List<EsriGeodatabaseLayer>();
        }

        protected List<EsriGeodatabaseLayer> GeodatabaseLayers { get; }

        #region ISerMap

        /// <inheritdoc />
        public override async Task<bool> Load()
        {
            // The wrapping runs whether or not the base load succeeded. After a failed load the
            // base sets a blank map, so the loop then walks that map's operational layers.
            var loaded = await base.Load();
            foreach (var feature in ((Map)Map).OperationalLayers)
            {
                FeatureLayer featureLayer = feature as FeatureLayer;
                if (featureLayer != null)
                {
                    GeodatabaseLayers.Add(new EsriGeodatabaseLayer(featureLayer, Settings));
                }
            }
            return loaded;
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // The base dispose runs first, and the geodatabase layer wrappers are disposed after
            // it.
            base.Dispose();
            foreach (var geodatabaseLayer in GeodatabaseLayers)
            {
                geodatabaseLayer.Dispose();
            }
        }
       
        #endregion
    }
}
