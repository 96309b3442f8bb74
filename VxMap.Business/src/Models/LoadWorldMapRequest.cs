using System.Threading.Tasks;
using Esri.ArcGISRuntime.Mapping;
using EsriImpl.Models;
using EsriImpl.Renderers;

namespace VxMap.Business.Models
{
    /// <summary>
    /// The world map: the street basemap of the map engine, with nothing to download.
    /// </summary>
    public class LoadWorldMapRequest : ILoadMapRequest<VxEsriMap>
    {
        private readonly RendererFactory _rendererFactory;

        public LoadWorldMapRequest(RendererFactory rendererFactory)
        {
            _rendererFactory = rendererFactory;
        }

        public bool IsCancelled { get; private set; }

        public Task Cancel()
        {
            IsCancelled = true;
            return Task.CompletedTask;
        }

        public Task<VxEsriMap> Load()
        {
            return Task.FromResult(IsCancelled ? null : new VxEsriMap(Basemap.CreateOpenStreetMap(), _rendererFactory));
        }
    }
}
