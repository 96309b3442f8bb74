/*
 * Keeps the list of available maps and the selected map model for the UI. LoadMaps first checks
 * that the server supports maps, then fills the observable Maps collection, and reports the
 * outcome as a LoadMapsResult instead of throwing. SelectMap builds a model through the factory,
 * prepares the viewpoint parameters, and only then publishes the model through SelectedMap, so
 * anything reacting to that change can read MapParam and FeaturePoints for the new map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using Common.ViewModel;
using Dranetia.Phoenix.Common;
using EsriImpl.Controls;
using VxMap.Business;
using VxMap.Business.Models;
using VxMap.UI.Infrastructure;
using VxMap.UI.Infrastructure.Results;
using VxMap.UI.Models;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Enums;
using VxMap.UI.Utilities;

namespace VxMap.UI.Services
{
    public class MapManager : NotifyPropertyChangedBase
    {
        public MapManager(
            VxRepository repository,
            IApplicationModel appModel,
            IMapModelFactory mapModelFactory, 
            ILogger logger)
        {
            _mapModelFactory = mapModelFactory;
            _repository = repository;
            _appModel = appModel;
            _logger = logger;
            Maps = new ObservableCollection<MapInfo>();
        }

        public ObservableCollection<MapInfo> Maps { get; }

        internal async Task<IEnumerable<MapInfo>> GetMapsWithResource(string resourceId)
        {
            // Keeps only the repository's matches whose ID is also in the loaded Maps list; if the
            // resource is on maps A and B but only A was loaded, only A is returned. The ID list
            // is rebuilt for each candidate.
            var list = (await _repository.GetMapsWithResource(resourceId)).Where(m => Maps.Select(d => d.Drawing.ID).Contains(m.ID));
            // ToList runs the filter now, against Maps as it is at this moment, not later on
            // enumeration.
            return list.ToList();
        }

        /// <summary>
        /// Set only for esri drawings, to the initial viewpoint's WKID; for other drawings it keeps
        /// its previous value.
        /// </summary>
        private int _mapParam;
        public int MapParam => _mapParam;

        /// <summary>
        /// Reset to null on every setup and filled only for esri drawings.
        /// </summary>
        private IReadOnlyCollection<Point> _featurePoints;
        public IReadOnlyCollection<Point> FeaturePoints => _featurePoints;

        private readonly IMapModelFactory _mapModelFactory;
        private readonly VxRepository _repository;
        private readonly IApplicationModel _appModel;
        private readonly ILogger _logger;

        public MapModel SelectedMap
        {
            get => _selectedMap;
            set => Set(ref _selectedMap, value);
        }
        private MapModel _selectedMap;
        public async Task SelectMap(MapInfo mapInfo)
        {
            // The MapInfo's viewpoint replaces whatever the factory set, including the one it
            // computes for esri world maps.
            var newMapModel = _mapModelFactory.CreateMapModel(mapInfo.Drawing);
            newMapModel.InitialMapViewpointModel = mapInfo.InitialMapViewpointModel;
            await SetupParamsForInitialViewpoint(mapInfo);
            // Assigned last, so change listeners find the parameters already prepared; if the
            // factory or setup throws, the previous selection stays.
            SelectedMap = newMapModel;
        }

        public async Task SetupParamsForInitialViewpoint(MapInfo mapInfoModel)
        {
            _featurePoints = null;

            if (mapInfoModel.Drawing.Provider == "esri")
            {
                _mapParam = mapInfoModel.InitialMapViewpointModel.WKID;
                _featurePoints = await mapInfoModel.GetFeaturePoints();
            }
        }

        internal async Task<LoadMapsResult> LoadMaps()
        {
            // The support check sits outside the try, so an exception from it reaches the caller
            // instead of becoming Error.
            if (!await _repository.IsVxMapsSupported())
            {
                return LoadMapsResult.NotSupported;
            }

            try
            {
                var maps = await _repository.GetMaps();

                if (!maps.Any())
                {
                    // An empty result leaves Maps as it was and skips the loaded log line.
                    return LoadMapsResult.NoMaps;
                }

                // Entries are appended to whatever Maps already holds; if an exception comes
                // partway through, the maps added so far stay, and that count is what the error
                // log reports.
                foreach (var m in maps) Maps.Add(m);
            }
            catch (Exception ex)
            {
                OnMapsLoadError(ex);
                return LoadMapsResult.Error;
            }
            OnMapsLoaded();

            return LoadMapsResult.Success;
        }
        private void OnMapsLoaded()
        {
            _logger.Log($"{Maps.Count} maps loaded.");
        }

        private void OnMapsLoadError(Exception e)
        {
            _logger.Log($"An error occurred while loading maps. {Maps.Count} successfully loaded", e);
        }
    }
}
