/*
 * Owns the single SettingsModel instance shared across the UI and moves it to and from the
 * repository under one fixed data-object key. Initialize reads the stored object on the thread
 * pool and copies its values into the existing instance with AutoMapper, so references handed out
 * earlier stay valid; a failed read is logged and the defaults remain. PersistSettings writes the
 * current instance back, logging any error instead of rethrowing it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using AutoMapper;
using Common.Logging;
using Common.ViewModel;
using Dranetia.Phoenix.Common.ViewModel;
using Common.Schedulers;
using DataTypes.Constants;
using Esri.ArcGISRuntime.UI.Controls;
using VxMap.VxAPI.Services;
using System.Reactive.Linq;
using VxMap.UI.Models;

namespace VxMap.UI.Services
{
    public class SettingsManager
    {
        private static readonly TimeSpan SETTINGS_PERSIST_THROTTLE = TimeSpan.FromSeconds(2);
        private static readonly string SETTINGS = "com.dranetia.vxmaps.settings";

        public SettingsManager(
            VxRepository repository,
            ILogger logger,
            ISchedulers schedulers)
        {
            _repository = repository;
            _logger = logger;
            _schedulers = schedulers;
            Settings = new SettingsModel();
            var config = new MapperConfiguration(cfg =>
            {
                // Mapping SettingsModel onto itself lets Map copy values into an existing object
                // instead of creating a new one.
                cfg.CreateMap<SettingsModel, SettingsModel>();
            });
            _mapper = config.CreateMapper();
        }

        public async Task Initialize()
        {
            try
            {
                // The repository read runs on the thread pool; any exception it raises is rethrown
                // by the await and handled in the catch.
                var retrievedSettings = await Task.Run(() => _repository.GetDataObject<SettingsModel>(SETTINGS));
                RetrievedSettings(retrievedSettings);
            }
            catch (Exception ex)
            {
                RetrievalErrorOccurred(ex);
            }
        }

        private void RetrievedSettings(SettingsModel settings)
        {
            _logger.Log("Retrieved settings.");

            // The two-argument Map overwrites values on the existing Settings object, so no new
            // instance is ever created.
            _mapper.Map(settings, Settings);
        }

        private void RetrievalErrorOccurred(Exception ex)
        {
            _logger.Log("Could not retrieve settings. Might be that they don't exist.", ex);
        }

        internal async Task PersistSettings()
        {
            try
            {
                _logger.Log("Persisting settings.");
                // Failures are logged here and not rethrown, so repository errors never reach the
                // catch in ApplicationModel.Exit.
                await _repository.UpdateDataObject(Settings, SETTINGS);
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
            }
        }

        public SettingsModel Settings { get; }

        private readonly VxRepository _repository;
        private readonly ILogger _logger;
        private readonly IMapper _mapper;
        private readonly ISchedulers _schedulers;
    }
}
