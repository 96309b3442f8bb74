/*
 * Builds Serenity PTZ adapters from the data source's PTZ controller. Each adapter wraps the
 * controller with the security manager, a new SerenityPresetProvider over the same controller, and
 * the data source ID. The three methods differ in where the controller comes from and in error
 * handling: the cache and server paths log and rethrow, while the direct path lets exceptions pass
 * unlogged. A null controller yields a null adapter in every method.
 */
namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    using System;
    using System.Threading.Tasks;

    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Interfaces.Ptz;
    using Dranetia.Phoenix.Shared.Util;

    using Dranetia.Serenity.Interfaces;

    public class SerenityPtzAdapterProvider : IPtzAdapterProvider
    {
        private readonly ISerDataSource _dataSource;
        private readonly ISecurityManager _securityManager;

        public SerenityPtzAdapterProvider(ISerDataSource dataSource, ISecurityManager securityManager)
        {
            this._dataSource = dataSource;
            this._securityManager = securityManager;
        }

        /// <summary>
        /// A new adapter object is created on every call, even when the cache returns the same
        /// controller.
        /// </summary>
        public async Task<IPtzAdapter> GetPtzAdapterFromCache()
        {
            IPtzAdapter ptzAdapter = null;
            try
            {
                var ptzController = await this._dataSource.GetPtzControllerFromCache();

                if (ptzController != null)
                {
                    ptzAdapter = new SerenityPtzAdapter(ptzController, this._securityManager, new SerenityPresetProvider(ptzController), this._dataSource.ID);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                throw;
            }

            return ptzAdapter;
        }

        /// <summary>
        /// Reads the controller from the server rather than the cache; PtzControllerBase.Initialize
        /// fetches its adapter through this path.
        /// </summary>
        public async Task<IPtzAdapter> GetPtzAdapter()
        {
            IPtzAdapter ptzAdapter = null;
            try
            {
                var ptzController = await this._dataSource.GetPtzControllerFromServer();

                if (ptzController != null)
                {
                    ptzAdapter = new SerenityPtzAdapter(ptzController, this._securityManager, new SerenityPresetProvider(ptzController), this._dataSource.ID);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                throw;
            }

            return ptzAdapter;
        }

        /// <summary>
        /// Same cache lookup as GetPtzAdapterFromCache but without the try block; the joystick
        /// component calls it on every movement.
        /// </summary>
        public async Task<IPtzAdapter> GetPtzAdapterDirect()
        {
            var ptzController = await this._dataSource.GetPtzControllerFromCache();

            if (ptzController != null)
            {
                return new SerenityPtzAdapter(ptzController, this._securityManager, new SerenityPresetProvider(ptzController), this._dataSource.ID);
            }
            else
            {
                return null;
            }
        }
    }
}
