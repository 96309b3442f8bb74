/*
 * Builds tooltip view models for map features or for resource ids. Get picks a builder by the
 * feature's kind; the feature overloads read the VXRESOURCEID attribute and pass it to the public
 * id-based methods. Drawing, access point and alarm input lookups each yield a
 * DrawingInfoViewModel holding a name, or Unknown when anything throws. A camera callout is
 * returned at once, already wrapped in a completed task. UpdateCameraInfoViewModel then fills it
 * from a background task.
 */
using System;
using Common.Extensions;
using System.ComponentModel;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using VxMap.UI.ViewModels;
using VxMap.VxAPI.Services;
using VxMap.UI.Resources;
using System.Windows.Media.Imaging;
using Common.Logging;
using EsriImpl.Extensions;
using Dranetia.Phoenix.Common.Extensions;
using VxMap.UI.Infrastructure;

namespace VxMap.UI.Services
{
    /// <summary>
    /// Builds tooltip view models for features or resource ids.
    /// </summary>
    public class TooltipInfoViewModelFactory
    {
        private readonly VxRepository _repository;
        private readonly IApplicationModel _applicationModel;
        private readonly ILogger _logger;

        public TooltipInfoViewModelFactory(VxRepository repository, IApplicationModel applicationModel, ILogger logger)
        {
            _repository = repository;
            _applicationModel = applicationModel;
            _logger = logger;
        }

        /// <summary>
        /// Camera is checked first, so a feature that matches several tests takes the first match.
        /// </summary>
        public Task<INotifyPropertyChanged> Get(Feature feature)
        {
            // Checked before any kind test, so a null feature fails with ArgumentNullException
            // instead of inside the extension methods.
            if (feature == null)
                throw new ArgumentNullException(nameof(feature));

            if (feature.IsCamera())
                return GetCameraCalloutViewModel(feature);

            if (feature.IsDrawing())
                return GetDrawingInfoViewModel(feature);

            if (feature.IsAccessPoint())
                return GetAccessPointInfoViewModel(feature);

            if (feature.IsAlarmInput())
                return GetAlarmInputInfoViewModel(feature);

            // Features of any other kind throw.
            throw new InvalidOperationException($"{feature} type is not supported.");
        }

        /// <summary>
        /// Builds the same callout as the private Feature overload, but from an id the caller
        /// already has.
        /// </summary>
        public Task<INotifyPropertyChanged> GetCameraCalloutViewModel(string id)
        {
            var vm = new CameraCalloutViewModel();

            // Returns the view model at once and fills it in later; exceptions end in the
            // background task.
            Task.Run(async () => { await UpdateCameraInfoViewModel(vm, id); }).RunAsync();

            // Task.FromResult yields an already completed task, so an awaiting caller gets the
            // empty view model with no delay.
            return Task.FromResult<INotifyPropertyChanged>(vm);
        }

        /// <summary>
        /// Any repository failure gives the name Unknown.
        /// </summary>
        public async Task<INotifyPropertyChanged> GetDrawingInfoViewModel(string id) 
        {
            try
            {
                // A null drawing throws at drawing.Name and is caught below just like a repository
                // failure, so it also shows Unknown.
                var drawing = await _repository.GetDrawingById(id);

                return new DrawingInfoViewModel
                {
                    Name = drawing.Name
                };
            }
            catch
            {
                return new DrawingInfoViewModel
                {
                    Name = Strings.Unknown
                };
            }
        }

        public async Task<INotifyPropertyChanged> GetAccessPointInfoViewModel(string id)
        {
            try
            {
                // A null access point throws at accessPoint.Name and falls into the catch, giving
                // Unknown.
                var accessPoint = await _repository.GetAccessPoint(id);

                // Access points and alarm inputs reuse DrawingInfoViewModel, which shows only a
                // name.
                return new DrawingInfoViewModel
                {
                    Name = accessPoint.Name
                };
            }
            catch
            {
                return new DrawingInfoViewModel
                {
                    Name = Strings.Unknown
                };
            }
        }

        public async Task<INotifyPropertyChanged> GetAlarmInputInfoViewModel(string id)
        {
            try
            {
                // A null alarm input likewise ends in the catch with the name Unknown.
                var alarmInput = await _repository.GetAlarmInput(id);

                return new DrawingInfoViewModel
                {
                    Name = alarmInput.Name
                };
            }
            catch
            {
                return new DrawingInfoViewModel
                {
                    Name = Strings.Unknown
                };
            }
        }

        private Task<INotifyPropertyChanged> GetDrawingInfoViewModel(Feature feature)
        {
            // The as cast gives null when the attribute is not a string.
            var id = feature.GetAttributeValue("VXRESOURCEID") as string;
            return GetDrawingInfoViewModel(id);
        }

        private Task<INotifyPropertyChanged> GetAccessPointInfoViewModel(Feature feature)
        {
            var id = feature.GetAttributeValue("VXRESOURCEID") as string;
            return GetAccessPointInfoViewModel(id);
        }

        private Task<INotifyPropertyChanged> GetAlarmInputInfoViewModel(Feature feature)
        {
            var id = feature.GetAttributeValue("VXRESOURCEID") as string;
            return GetAlarmInputInfoViewModel(id);
        }

        private Task<INotifyPropertyChanged> GetCameraCalloutViewModel(Feature feature)
        {
            // Unlike the other feature overloads, the id is read through
            // Attributes.GetValue<string> and not through GetAttributeValue with an as cast.
            var id = feature.Attributes.GetValue<string>("VXRESOURCEID");
            var vm = new CameraCalloutViewModel();

            Task.Run(async () => { await UpdateCameraInfoViewModel(vm, id); }).RunAsync();

            return Task.FromResult<INotifyPropertyChanged>(vm);
        }

        private async Task UpdateCameraInfoViewModel(CameraCalloutViewModel vm, string id)
        {
            try
            {
                // This method has no catch, so a failing lookup or snapshot ends the background
                // task with the exception. The view model keeps whatever was set before the
                // failure.
                var dataSource = await _repository.GetDataSource(id);

                if (dataSource == null)
                {
                    // Only the name is set for a missing camera. Number and Snapshot keep their
                    // defaults, and the finally block still clears the loading flag.
                    vm.Name = Strings.Unknown;
                    return;
                }

                vm.Name = dataSource.Name;
                // A camera with no number shows -1.
                vm.Number = dataSource.Number ?? -1;

                BitmapImage image = await dataSource.SnapShot(300);
                // The snapshot is assigned only after Name and Number, so the callout shows text
                // first while the image is still loading.
                vm.Snapshot = image;
            }
            finally
            {
                // Runs even after a failure, so the loading state never stays on.
                vm.IsSnapshotLoading = false;
            }
        }
    }
}
