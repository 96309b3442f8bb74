using System;
using System.Collections.Concurrent;
using System.Windows;
using Dranetia.Phoenix.Common.Logging;
using LogLevel = Dranetia.Phoenix.Common.Logging.LogLevel;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    /// <summary>
    /// This class is used to keep one ImmersivePtzOperations per ITucsonController so we don't have to exchange
    /// a new instance of the ImmersivePtzOperations whenever we switch between BV, the Immersive camera, etc.
    /// 
    /// The goal here is to persist suspended state without the aid of a lumpy Memento. The camera settings are
    /// persisted on the ImmersivePtzOperations object.
    /// </summary>
    public class ImmersivePtzOperationsFactory : IImmersivePtzOperationsFactory
    {
        #region Fields

        /// <summary>
        /// One operations object per controller instance, keyed by that instance, so state set on
        /// it outlives a switch between views. Concurrent access protects the map itself, not the
        /// objects in it.
        /// </summary>
        private readonly ConcurrentDictionary<ITucsonController, ImmersivePtzOperations> _operationsMap;

        #endregion Fields

        #region Constructors

        public ImmersivePtzOperationsFactory()
        {
            _operationsMap = new ConcurrentDictionary<ITucsonController, ImmersivePtzOperations>();
        }

        #endregion Constructors

        #region IImmersivePtzOperationsFactory

        /// <summary>
        /// Gets an ImmersivePtzOperations instance for the IHaveTucsonController.
        /// </summary>
        /// <param name="tucsonControllerSource">IHaveTucsonController</param>
        /// <returns>IImmersivePtzOperations</returns>
        public IImmersivePtzOperations Get(IHaveTucsonController tucsonControllerSource)
        {
            ImmersivePtzOperations ptzOperations = null;

            try
            {
                if (tucsonControllerSource?.TucsonController != null)
                {
                    // The valueFactory can run more than once when two threads race for a new key,
                    // and every run subscribes to the controller events, while only one of the
                    // created objects is kept.
                    ptzOperations = _operationsMap.GetOrAdd(tucsonControllerSource.TucsonController, 
                        // If the key (TucsonConstroller) doesn't exists, construct a new value.
                        k => MakeNew(tucsonControllerSource));
                }
                else
                {
                    Log.Warn($"Must be a valid, non-null TucsonController.");
                }
            }
            catch (Exception ex)
            {
                // On failure this logs the exception and returns null, so callers must handle a
                // null result.
                Log.WarnException(ex);
            }

            return ptzOperations;
        }

        #endregion IImmersivePtzOperationsFactory

        #region Private Methods

        /// <summary>
        /// Creates a new ImmersivePtzOperations. This is the Value Factory method of the delegate supplied to GetOrAdd.
        /// </summary>
        /// <param name="tucsonControllerSource">Future TucsonController for this instance of ImmersivePtzOperations</param>
        /// <returns>New ImmersivePtzOperations</returns>
        private ImmersivePtzOperations MakeNew(IHaveTucsonController tucsonControllerSource)
        {
            ImmersivePtzOperations ptzOperations = new ImmersivePtzOperations(tucsonControllerSource);
            // Subscribing here ties removal and state restore to the controller's lifetime. The
            // Disposing handler removes both the map entry and the Added subscription.
            tucsonControllerSource.TucsonController.Disposing += TucsonController_Disposing;
            tucsonControllerSource.TucsonController.Added += TucsonController_Added;
            return ptzOperations;
        }

        /// <summary>
        /// Grabs the ImmersivePtzOperations instance for the specified ITucsonController if it exists and applies the
        /// state (ITucsonControllerState) to it.
        /// </summary>
        /// <param name="sender">ITucsonController</param>
        /// <param name="e">unused</param>
        private async void TucsonController_Added(object sender, EventArgs e)
        {
            ITucsonController controller = sender as ITucsonController;
            if (controller == null)
            {
                Log.Warn($"Sender must be a valid, non-null ITucsonController.");
                return;
            }

            if (!_operationsMap.TryGetValue(controller, out ImmersivePtzOperations ptzOperations))
            {
                Log.WarnFormat1("Couldn't find ImmersivePtzOperations for {0}.", controller.Id);
                return;
            }

            // This runs only for controllers already in the map, so a controller that is added
            // again gets its earlier state back.
            await ptzOperations.RestoreState();
        }

        /// <summary>
        /// For every ITucsonController that gets disposed we need to remove it from the map. Let it live out its natural
        /// lifetime.
        /// </summary>
        /// <param name="sender">ITucsonController</param>
        /// <param name="e">unused</param>
        private void TucsonController_Disposing(object sender, EventArgs e)
        {
            // Assumes the sender is the controller this handler was attached to; any other sender
            // throws on the next line.
            ITucsonController controller = sender as ITucsonController;
            controller.Added -= TucsonController_Added;

            if (_operationsMap.TryRemove(controller, out ImmersivePtzOperations ptzOperations))
            {
                // Removing before disposing means a later Get for this controller builds a fresh
                // instance rather than returning a disposed one.
                ptzOperations.Dispose();
            }
            else
            {
                Log.WarnFormat1("Couldn't find ImmersivePtzOperations for {0}.", controller.Id);
            }
        }

        #endregion Private Methods
    }
}
