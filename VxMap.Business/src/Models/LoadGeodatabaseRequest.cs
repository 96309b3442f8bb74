using System;
using System.IO;
using System.Threading.Tasks;
using Common.IO;
using Common.Logging;
using Dranetia.Serenity.Interfaces;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using EsriImpl.Models;
using EsriImpl.Renderers;
using VxMap.VxAPI.Services;

namespace VxMap.Business.Models
{
    /// <summary>
    /// A geodatabase drawing: downloads the drawing's geodatabase from the server into a temporary file, opens
    /// it, and shows each of its tables as a CAD-coloured feature layer. Any failure, or a cancel, gives no map.
    /// </summary>
    public class LoadGeodatabaseRequest : ILoadMapRequest<VxEsriMap>
    {
        private readonly ISerDrawing _drawing;
        private readonly VxRepository _repository;
        private readonly ILogger _logger;
        private readonly IFileIO _fileIo;
        private readonly RendererFactory _rendererFactory;
        private Geodatabase _geodatabase;

        public LoadGeodatabaseRequest(ISerDrawing drawing, VxRepository repository, ILogger logger, IFileIO fileIo, RendererFactory rendererFactory)
        {
            _drawing = drawing;
            _repository = repository;
            _logger = logger;
            _fileIo = fileIo;
            _rendererFactory = rendererFactory;
        }

        public bool IsCancelled { get; private set; }

        public Task Cancel()
        {
            IsCancelled = true;
            _geodatabase?.Close();
            return Task.CompletedTask;
        }

        public async Task<VxEsriMap> Load()
        {
            try
            {
                var data = await _repository.GetMapData(_drawing.ImageUri);
                if (data.Length == 0 || IsCancelled)
                {
                    return null;
                }

                var path = Path.Combine(Path.GetTempPath(), $"vxmap-{_drawing.ID}.geodatabase");
                File.WriteAllBytes(path, data);
                _geodatabase = await Geodatabase.OpenAsync(path);
                if (IsCancelled)
                {
                    return null;
                }

                var map = new VxEsriMap(_rendererFactory);
                foreach (var table in _geodatabase.GeodatabaseFeatureTables)
                {
                    map.OperationalLayers.Add(new FeatureLayer(table) { Renderer = _rendererFactory.CreateCadRenderer() });
                }

                return map;
            }
            catch (Exception e)
            {
                _logger.Log($"Could not load the geodatabase of drawing {_drawing.Name}.", e);
                return null;
            }
        }
    }
}
