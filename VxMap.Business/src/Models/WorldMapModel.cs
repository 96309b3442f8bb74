/*
 * Sets up a viewer-mode GIS map in WGS 84 (spatial reference 4326) that loads through a world-map
 * load request. After the base load, it appends a layer model for each third-party layer the
 * repository yields.
 */
using System.Reactive.Linq;
using Framework.Services;
using Esri.ArcGISRuntime.Geometry;
using System.Threading.Tasks;

namespace VxMap.Business.Models
{
    public class WorldMapModel : Models.GisMapModel
    {
        public WorldMapModel(Common.Logging.ILogger logger, Common.IO.IFileIO fileIo, Dranetia.Serenity.Interfaces.ISerDrawing drawing, VxAPI.Services.VxRepository repository, Services.IFeatureTooltipFactory tooltipFactory, EsriImpl.Models.IEsriSettings settings, EsriImpl.Renderers.RendererFactory rendererFactory)
            : base(logger, fileIo, drawing, repository, tooltipFactory, new Models.LoadWorldMapRequest(rendererFactory), settings, new SpatialReference(4326), rendererFactory)
        {
            Mode = Interfaces.Enums.MapModes.Viewer;
        }

        public override async Task<bool> Load()
        {
            // Third-party layers are added whatever the base load returns, and only the base
            // result is reported.
            bool loadedSuccessfully = await base.Load();

            // Logger is cast with as, so a logger of another type reaches the repository as null.
            var repository = new ThirdPartyLayerRepository(Map, Logger as Framework.Logging.ILogger, VxRepository);

            // ForEachAsync waits for the whole sequence to finish and adds models in arrival
            // order; an error in the sequence surfaces from this await.
            await repository.GetAllLayers()
                .ForEachAsync(tpl => LayerModels.Add(new ThirdPartyLayerModel(tpl)));

            return loadedSuccessfully;
        }
    }
}
