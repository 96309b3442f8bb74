/*
 * Supplies the single immersive PTZ adapter of a cell. The constructor builds the adapter and its
 * preset provider at once, then looks up the PTZ controller from the data source in the background
 * and hands it to the preset provider. All three getters wait until that lookup ends, whether it
 * found a controller, found none or failed, and then return the same adapter instance.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.InputDevices;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Immersive
{
    public class ImmersivePtzAdapterProvider : IPtzAdapterProvider
    {
        private readonly IHaveTucsonController _tucsonControllerSource;
        private readonly ImmersivePtzOperationsFactory _operationsFactory;
        private readonly ISerDataSource _dataSource;
        private readonly ImmersivePtzAdapter _ptzAdapter;
        private readonly ImmersivePresetProvider _presetProvider;
        /// <summary>
        /// FillSerPtzController completes this source, with null when no controller is available,
        /// and the getters await it as a gate.
        /// </summary>
        private readonly TaskCompletionSource<ISerPtzController> _retrievedPtzController;

        public ImmersivePtzAdapterProvider(IHaveTucsonController tucsonControllerSource, ImmersivePtzOperationsFactory operationsFactory, ISerDataSource dataSource, ILinkedPtzOperations linkedPtzOperations)
        {
            _dataSource = dataSource;
            _tucsonControllerSource = tucsonControllerSource;
            _operationsFactory = operationsFactory;
            // Created with no controller; the controller is assigned once the background lookup
            // returns one.
            _presetProvider = new ImmersivePresetProvider(null, _operationsFactory.Get(_tucsonControllerSource));
            _ptzAdapter = new ImmersivePtzAdapter(_tucsonControllerSource, InputDeviceManager.LIMIT, InputDeviceManager.ZOOM_LIMIT, _operationsFactory, _presetProvider, linkedPtzOperations);
            
            _retrievedPtzController = new TaskCompletionSource<ISerPtzController>();
            // Not awaited, so construction never blocks on the data source.
            FillSerPtzController().RunAsync();
        }

        private async Task FillSerPtzController()
        {
            try
            {
                var ptzController = await _dataSource.GetPtzControllerFromCache();
                // A null controller leaves the preset provider unassigned but still completes the source.
                if (ptzController != null)
                {
                    _presetProvider.SerPtzController = ptzController;
                }
                _retrievedPtzController.TrySetResult(ptzController);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex, CallerDetails.Here);
                // Rethrown after logging; the source is first completed with no controller, as for
                // a null one, so the getters neither wait forever nor throw.
                _retrievedPtzController.TrySetResult(null);
                throw;
            }
        }

        #region IPtzAdapterProvider Members

        /// <summary>
        /// Returns the same adapter as the other two getters; each one waits only for the
        /// controller lookup to end.
        /// </summary>
        public async Task<IPtzAdapter> GetPtzAdapterFromCache()
        {
            await _retrievedPtzController.Task;
            return _ptzAdapter;
        }

        public async Task<IPtzAdapter> GetPtzAdapter()
        {
            await _retrievedPtzController.Task;
            return _ptzAdapter;
        }

        public async Task<IPtzAdapter> GetPtzAdapterDirect()
        {
            await _retrievedPtzController.Task;
            return _ptzAdapter;
        }
        #endregion IPtzAdapterProvider Members
    }
}
