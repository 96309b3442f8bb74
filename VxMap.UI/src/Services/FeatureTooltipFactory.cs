using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using Common.Schedulers;
using EsriImpl.Extensions;
using Esri.ArcGISRuntime.Data;
using VxMap.UI.Views;

namespace VxMap.UI.Services
{
    /// <summary>
    /// Keeps one camera view and one drawing view and reuses them for every tooltip, so only the
    /// latest request's data is shown.
    /// </summary>
    internal class FeatureTooltipFactory : Business.Services.IFeatureTooltipFactory
    {
        private readonly ISchedulers _schedulers;
        private readonly TooltipInfoViewModelFactory _viewModelFactory;
        private readonly FrameworkElement _cameraCalloutView;
        private readonly FrameworkElement _drawingInfoView;
        private readonly Dictionary<FrameworkElement, object> _latestRequests = new Dictionary<FrameworkElement, object>();

        public FeatureTooltipFactory(TooltipInfoViewModelFactory viewModelFactory, ISchedulers schedulers)
        {
            _viewModelFactory = viewModelFactory;
            _schedulers = schedulers;
            _cameraCalloutView = new CameraCalloutView();
            _drawingInfoView = new DrawingInfoView();
        }

        public FrameworkElement Get(Feature feature)
        {
            // Drawings, access points and alarm inputs all share the drawing view. Any other
            // feature type throws.
            if (feature.IsCamera())
                return Get(_cameraCalloutView, feature);

            if (feature.IsDrawing())
                return Get(_drawingInfoView, feature);

            if (feature.IsAccessPoint())
                return Get(_drawingInfoView, feature);

            if (feature.IsAlarmInput())
                return Get(_drawingInfoView, feature);

            throw new NotImplementedException("Only Camera, Drawing, AccessPoint and AlarmInput features are supported at this time.");
        }

        public FrameworkElement GetDrawingCalloutTooltip(string id)
        {
            return Show(_drawingInfoView, () => _viewModelFactory.GetDrawingInfoViewModel(id));
        }

        public FrameworkElement GetAccessPointCalloutTooltip(string id)
        {
            return Show(_drawingInfoView, () => _viewModelFactory.GetAccessPointInfoViewModel(id));
        }

        public FrameworkElement GetAlarmInputCalloutTooltip(string id)
        {
            return Show(_drawingInfoView, () => _viewModelFactory.GetAlarmInputInfoViewModel(id));
        }

        public FrameworkElement GetCameraCalloutTooltip(string id)
        {
            return Show(_cameraCalloutView, () => _viewModelFactory.GetCameraCalloutViewModel(id));
        }

        /// <summary>
        /// The view is returned immediately. Its DataContext is filled in later once the feature's
        /// view model resolves.
        /// </summary>
        private FrameworkElement Get<T>(T view, Feature feature) where T : FrameworkElement
        {
            if (view == null) throw new ArgumentNullException(nameof(view));

            return Show(view, () => _viewModelFactory.Get(feature));
        }

        private FrameworkElement Show(FrameworkElement view, Func<Task<INotifyPropertyChanged>> loadViewModel)
        {
            // The old DataContext is cleared first so the reused view does not show the previous
            // item while the new view model loads.
            view.DataContext = null;

            // The view model loads asynchronously on the UI scheduler and is assigned when ready,
            // unless a later request has taken the view. The view is returned at once with no
            // DataContext until then.
            var request = _latestRequests[view] = new object();
            _schedulers.UIScheduler.Schedule(async () =>
            {
                var viewModel = await loadViewModel();
                if (ReferenceEquals(_latestRequests[view], request))
                    view.DataContext = viewModel;
            });

            return view;
        }
    }
}
