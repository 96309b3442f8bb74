/*
 * Wraps a given set of device placements as a non-base map layer named Markers that always reports
 * itself loaded. Setting its visibility first pushes the new value to each placement, then stores
 * it through the base class's Set. Load, Unload and Dispose do nothing.
 */
namespace VxMap.Business.Models
{
    public class RasterMarkerLayer : Dranetia.Phoenix.Common.NotifyPropertyChangedBase, Interfaces.Models.ILayerModel, System.IDisposable
    {
        private const string LAYER_NAME = "Markers";

        private System.Collections.Generic.IEnumerable<DevicePlacement> _markers;
        private bool _isVisible = true;

        public RasterMarkerLayer(System.Collections.Generic.IEnumerable<DevicePlacement> markers)
        {
            _markers = markers;
        }

        // Interface Properties
        // ------------------------------------------
        public string Name => LAYER_NAME;
        public bool IsLoaded => true;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Placements are updated before Set stores the new value. The sequence is walked
                // on every set, so a lazy sequence is re-evaluated each time, and a null sequence
                // makes this throw.
                OnIsVisibleChanging(value);
                Set(ref _isVisible, value);
            }
        }

        private void OnIsVisibleChanging(bool value)
        {
            foreach (var marker in _markers)
            {
                marker.IsVisible = value;
            }
        }

        public bool IsLabelVisibilityEnabled { get; set; }
        public bool IsBaseLayer => false;

        // Disposable
        public void Dispose()
        {
        }

        /// <summary>
        /// Placements arrive complete through the constructor, so Load and Unload finish at once.
        /// </summary>
        public System.Threading.Tasks.Task Load()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }
        public System.Threading.Tasks.Task Unload()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }

}
