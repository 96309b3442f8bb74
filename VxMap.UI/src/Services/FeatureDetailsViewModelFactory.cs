/*
 * Loads records from the repository and turns them into view models for the details panel, for
 * cameras, access points and TPL features. For a camera, GetCameraDetailsViewModel fetches the
 * data source and GetCameraInfoViewModel fills the view model. It first runs the AutoMapper map,
 * then adds statuses, watching users, recording storages and device fields. A background task then
 * loads the snapshot. Any exception on the camera path before the return is logged and replaced by
 * a view model filled with Unknown values. The access point and TPL paths have no catch, so their
 * exceptions reach the caller.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Common.Logging;
using EsriImpl.Extensions;
using EsriImpl.Models;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Serenity.Interfaces;
using VxMap.Business;
using VxMap.UI.Models;
using VxMap.UI.ViewModels;
using VxMap.VxAPI.Models;
using DeviceState = Dranetia.Serenity.Enums.DeviceState;
using VxMap.VxAPI.Services;
using Esri.ArcGISRuntime.Data;
using VxMap.UI.Resources;
using VxMap.UI.Infrastructure;

namespace VxMap.UI.Services
{
    /// <summary>
    /// Builds detail view models; failures fall back to a view model filled with Unknown values.
    /// </summary>
    public class FeatureDetailsViewModelFactory : IFeatureDetailsViewModelFactory
    {
        /// <summary>
        /// The application model and settings manager are only handed to each CameraInfoViewModel
        /// built here. The logger is also passed on to access point view models and records the
        /// exceptions caught on the camera path.
        /// </summary>
        private readonly IApplicationModel _applicationModel;
        private readonly ILogger _logger;
        private readonly VxRepository _repository;
        private readonly VxMap.UI.Services.SettingsManager _settingsManager;

        /// <summary>
        /// AutoMapper's static Initialize sets the global configuration, so this static constructor
        /// replaces any other static mapping setup.
        /// </summary>
        static FeatureDetailsViewModelFactory()
        {
            Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<ISerDataSource, CameraInfoViewModel>();
            });
        }

        public FeatureDetailsViewModelFactory(IApplicationModel appModel, ILogger logger, VxRepository repo, VxMap.UI.Services.SettingsManager settingsManager)
        {
            _applicationModel = appModel;
            _logger = logger;
            _repository = repo;
            _settingsManager = settingsManager;
        }

        public async Task<CameraInfoViewModel> GetCameraDetailsViewModel(string dataSourceId, INavigationService navService)
        {
            try
            {
                // A null result is not an error here; GetCameraInfoViewModel turns it into the
                // Unknown view model.
                var dataSource = await _repository.GetDataSource(dataSourceId);
                var cameraInfoViewModel = await GetCameraInfoViewModel(dataSource, navService);
                // The snapshot loads in the background so the panel shows at once;
                // IsSnapshotLoading is always cleared, even on error.
                var task = Task.Run(async () =>
                {
                    try
                    {
                        var snapshot = await dataSource.SnapShot(300);
                        
                        // Freezing lets the bitmap made on a worker thread be used by the UI
                        // thread.
                        if (snapshot?.CanFreeze == true)
                            snapshot.Freeze();

                        cameraInfoViewModel.Snapshot = snapshot;
                    }
                    catch (Exception e)
                    {
                        _logger.Log(e);
                    }
                    finally
                    {
                        cameraInfoViewModel.IsSnapshotLoading = false;
                    }
                });

                task.RunAsync();

                // The view model is returned while the snapshot task may still be running, so
                // Snapshot and IsSnapshotLoading change on it later.
                return cameraInfoViewModel;
            }
            catch (Exception e)
            {
                // Failures from the repository, from any await in GetCameraInfoViewModel, or from
                // VxStateToDeviceState all end here. None of the partly built view model is kept.
                _logger.Log(e);

                // Holds the same values as GetUnknownCameraInfoViewModel; the two must be changed
                // together.
                return new CameraInfoViewModel(_applicationModel, _logger, navService, _settingsManager)
                { 
                    Name = Strings.Unknown,
                    Number = 0,
                    Ip = Strings.Unknown,
                    Id = Strings.Unknown,
                    Model = Strings.Unknown,
                    Serial = Strings.Unknown,
                    SoftwareVersion = Strings.Unknown
                };
            }
        }

        public async Task<AccessPointDetailsViewModel> GetAccessPointDetailsViewModel(string accessPointId,
            INavigationService navService)
        {
            // With no try/catch here, a failing lookup or GetDevice call reaches the caller
            // instead of producing a fallback view model.
            var accessPoint = await _repository.GetAccessPoint(accessPointId);
            var accessPointDevice = await accessPoint.GetDevice();
            return new AccessPointDetailsViewModel(navService,accessPoint, accessPointDevice, _logger, _repository);
        }

        public TplDetailsViewModel GetTplDetailsViewModel(Feature feature, IEsriLayer layer, INavigationService navService)
        {
            // The TPL panel only wraps the layer's tooltip content for this feature and makes no
            // repository call, which is why this method is synchronous.
            var ui = layer.GetToolTip(feature);

            return new TplDetailsViewModel(ui, navService);
        }

        /// <summary>
        /// A null data source gives the Unknown view model instead of an exception.
        /// </summary>
        private async Task<CameraInfoViewModel> GetCameraInfoViewModel(ISerDataSource dataSource, INavigationService navService)
        {
            if (dataSource == null)
                return GetUnknownCameraInfoViewModel(navService);

            var cameraInfoViewModel = new CameraInfoViewModel(_applicationModel, _logger, navService, _settingsManager);
            Mapper.Map(dataSource, cameraInfoViewModel);
            // State is matched to Online ignoring case; any other value means offline.
            cameraInfoViewModel.IsOnline =
                string.Equals(dataSource.State, "Online", StringComparison.CurrentCultureIgnoreCase);

            cameraInfoViewModel.DataSource = dataSource;

            // Statuses end up in a fixed order: Online, then PtzLocked for PTZ cameras only, then
            // Recording.
            cameraInfoViewModel.Statuses.Add(new CameraStatusInfoModel(Strings.Online,
                cameraInfoViewModel.IsOnline ? ToolTipCameraStatus.True : ToolTipCameraStatus.False));
            
            if (cameraInfoViewModel.IsPtz)
            {
                cameraInfoViewModel.Statuses.Add(new CameraStatusInfoModel(Strings.PtzLocked,
                    await cameraInfoViewModel.IsLocked() ? ToolTipCameraStatus.True : ToolTipCameraStatus.False));
            }

            // Every entry in the multiview's UserInfo adds its Name to WatchedByUsers.
            foreach (var user in (await dataSource.GetMultiviewAsync()).UserInfo)
            {
                cameraInfoViewModel.WatchedByUsers.Add(user.Name);
            }

            var recordingTo = await dataSource.GetDataStoragesAsync(true);
            foreach (var ds in recordingTo)
            {
                // Uses the embedded device when present and only fetches it otherwise.
                var device = ds.EmbeddedDevice ?? await ds.GetDeviceAsync();
                // A storage with no device gets Unknown. An unrecognized device state string
                // throws in VxStateToDeviceState, which aborts the whole view model, not just this
                // row.
                var state = device != null ? VxStateToDeviceState(device.State) : DeviceState.Unknown;
               
                cameraInfoViewModel.RecordingTo.Add(new DataStorageModel(ds.ID, ds.Name, ds.Failover, ds.DataStorageType.ToString(), state));
            }

            cameraInfoViewModel.Statuses.Add(new CameraStatusInfoModel(Strings.Recording,
                dataSource.Recording ? ToolTipCameraStatus.True : ToolTipCameraStatus.False));

            // EmbeddedDevice is read without a null check; an exception here reaches the caller's
            // catch and yields the Unknown view model.
            cameraInfoViewModel.Model = dataSource.EmbeddedDevice.Model;
            cameraInfoViewModel.Serial = dataSource.EmbeddedDevice.Serial;
            cameraInfoViewModel.SoftwareVersion = dataSource.EmbeddedDevice.Version;
            return cameraInfoViewModel;
        }

        private CameraInfoViewModel GetUnknownCameraInfoViewModel(INavigationService navService)
        {
            return new CameraInfoViewModel(_applicationModel, _logger, navService, _settingsManager)
            {
                Name = Strings.Unknown,
                Number = 0,
                Ip = Strings.Unknown,
                Id = Strings.Unknown,
                Model = Strings.Unknown,
                Serial = Strings.Unknown,
                SoftwareVersion = Strings.Unknown
            };
        }

        /// <summary>
        /// Any state other than Unknown, Offline or Online throws.
        /// </summary>
        private static DeviceState VxStateToDeviceState(string vxState)
        {
            if (vxState.Equals("Unknown", StringComparison.OrdinalIgnoreCase))
                return DeviceState.Unknown;
            if (vxState.Equals("Offline", StringComparison.OrdinalIgnoreCase))
                return DeviceState.Offline;
            if (vxState.Equals("Online", StringComparison.OrdinalIgnoreCase))
                return DeviceState.Online;

            // The exception carries the parameter name and the rejected value, with no custom
            // message.
            throw new ArgumentOutOfRangeException("vxState", vxState, null);
        }
    }
}
