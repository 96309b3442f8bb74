/*
 * Builds the file, serializer, discovery and loader services, then runs manifest discovery and
 * plugin loading on the thread pool and returns tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Framework.Logging;
using Framework.Models;
using Common.IO;
using VxMap.API;
using VxMap.API.Layers;

namespace Framework.Services
{
    internal class GeoLayerProvider
    {
        private readonly IFileIO fileIO;
        private readonly ISerializer serializer;
        private readonly Discoverer discoverer;
        private readonly Loader loader;
        private readonly string searchDir;

        public GeoLayerProvider(ILogger logger)
        {
            fileIO = new FileIO();
            serializer = new Serializer();
            discoverer = new Discoverer(fileIO, serializer, logger);
            loader = new Loader(fileIO);
            searchDir = Properties.Settings.Default.GeoLayersPath;
        }

        /// <summary>
        /// A null, empty or whitespace path falls back to the GeoLayersPath setting read at
        /// construction.
        /// </summary>
        public Task<List<LayerManifest>> LoadManifests(string layersDir = "")
        {
            if (string.IsNullOrWhiteSpace(layersDir))
            {
                layersDir = searchDir;
            }
            return Task.Run(() => { return discoverer.DiscoverLayers(layersDir); });
        }

        public Task<IGeoLayer> LoadGeoLayer(LayerManifest manifest, IMap map)
        {
            // Checked before Task.Run so a null manifest throws directly to the caller instead of
            // faulting the returned task.
            if (manifest == null) throw new System.ArgumentNullException("manifest");

            // Task.Run unwraps the Task returned by Loader, which completes synchronously, so the
            // loading work itself runs off the caller's thread.
            return Task.Run(() => { return loader.LoadGeoLayer(manifest, map); });
        }
    }
}
