/*
 * Lets a third-party layer model be used as an ILayerModel. Properties, Load and Unload all pass
 * straight through to the wrapped instance, but Dispose does nothing, so disposing this adapter
 * never disposes the wrapped model.
 */
using System.Threading.Tasks;
using Interfaces.Models;
using Framework.Models.Interfaces;

namespace VxMap.Business
{
    /// <summary>
    /// Adapts an IThirdPartyLayerModel to ILayerModel by forwarding every member to the wrapped
    /// instance.
    /// </summary>
    internal class ThirdPartyLayerModel : ILayerModel
    {
        /// <summary>
        /// Set once in the constructor and never checked for null, so a null argument only fails
        /// when a member is first used.
        /// </summary>
        private readonly IThirdPartyLayerModel _thirdPartyLayerModel;

        internal ThirdPartyLayerModel(IThirdPartyLayerModel thirdPartyLayerModel)
        {
            _thirdPartyLayerModel = thirdPartyLayerModel;
        }

        #region ILayerModel

        /// <inheritdoc />
        public string Name => _thirdPartyLayerModel.Name;

        /// <inheritdoc />
        public bool IsLoaded => _thirdPartyLayerModel.IsLoaded;

        /// <inheritdoc />
        public bool IsVisible
        {
            // No visibility state is kept here, so changes made directly on the wrapped model show
            // through at once.
            get => _thirdPartyLayerModel.IsVisible;
            set => _thirdPartyLayerModel.IsVisible = value;
        }

        /// <inheritdoc />
        public bool IsLabelVisibilityEnabled
        {
            get => _thirdPartyLayerModel.IsLabelVisibilityEnabled;
            set => _thirdPartyLayerModel.IsLabelVisibilityEnabled = value;
        }

        /// <inheritdoc />
        public bool IsBaseLayer => _thirdPartyLayerModel.IsBaseLayer;

        /// <inheritdoc />
        public Task Load() { return _thirdPartyLayerModel.Load(); }

        /// <inheritdoc />
        public Task Unload() { return _thirdPartyLayerModel.Unload(); }

        /// <inheritdoc />
        public void Dispose() { /* no-op*/ }

        #endregion
    }
}
