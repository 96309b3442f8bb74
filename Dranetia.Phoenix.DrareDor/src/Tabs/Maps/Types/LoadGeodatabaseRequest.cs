/*
 * Loads a drawing's geodatabase into a map in the background. The constructor starts the work at
 * once, Load gives every caller the same task, and Cancel signals the shared token and then waits
 * for that task to end. The work gets the drawing's file path, opens the geodatabase and adds a
 * layer with the CAD renderer for each feature table whose name marks it as a line table. A null
 * drawing, a missing path, a failed open or a cancellation all end with a null map instead of an
 * error.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Renderers;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    internal class LoadGeodatabaseRequest
    {
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly DrareDorDrawingModel _drawing;
        private readonly Task<Map> _loadTask;

        public LoadGeodatabaseRequest(DrareDorDrawingModel drawing)
        {
            _cancellationTokenSource = new CancellationTokenSource();

            _drawing = drawing;

            // A null drawing gives a task that has already completed with a null map, so no work
            // runs.
            _loadTask = _drawing == null ? Task.FromResult<Map>(null) : DoRequest();
        }

        public bool IsCancelled => _cancellationTokenSource.IsCancellationRequested;

        public async Task Cancel()
        {
            _cancellationTokenSource.Cancel();
            await _loadTask;
        }

        public Task<Map> Load()
        {
            return _loadTask;
        }

        private async Task<Map> DoRequest()
        {
            var geodbPath = await _drawing.LoadImage(_cancellationTokenSource.Token);

            // Cancellation is checked here and again after the geodatabase opens, and either check
            // ends the task with null instead of throwing.
            if (geodbPath == null || _cancellationTokenSource.IsCancellationRequested)
            {
                return null;
            }

            Geodatabase geodb;

            try
            {
                geodb = await Geodatabase.OpenAsync(geodbPath);
            }
            catch (System.Exception)
            {
               return null;
            }

            if (_cancellationTokenSource.IsCancellationRequested)
            {
                return null;
            }

            Map map = new Map();

            foreach (GeodatabaseFeatureTable table in geodb.GeodatabaseFeatureTables)
            {
                //hide the point layer as they are not used
                if (await HasLines(table))
                {
                    FeatureLayer f = new FeatureLayer(table) { Renderer = new EsriImpl.Renderers.RendererFactory().CreateCadRenderer() };

                    map.OperationalLayers.Add(f);
                }
            }

            return map;
        }

        private async Task<bool> HasLines(GeodatabaseFeatureTable table)
        {
            if (table.LoadStatus != Esri.ArcGISRuntime.LoadStatus.Loaded || table.LoadStatus != Esri.ArcGISRuntime.LoadStatus.Loading)
            {
                await table.LoadAsync();
            }

            string tableName = table.TableName;
           
            bool hasLines = false;
            // Keeps a table only if its name contains "poly" under a current-culture,
            // case-insensitive comparison. For example, "Polylines" passes and "Points" does not.
            if (tableName.Contains("poly", System.StringComparison.CurrentCultureIgnoreCase))
            {
                hasLines = true;
            }
            return hasLines;
        }
    }
}
