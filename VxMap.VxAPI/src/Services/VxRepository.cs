/*
 * Gives the map client its view of the video server: drawings usable as maps, data sources, tags,
 * access points, alarm inputs, per-user JSON data objects and raw image bytes. Most calls first
 * await SystemModel.Get() for the server's system object and query it. Some lookups go to
 * ISerRepository instead, and direct HTTP downloads use SerenityWebClient with the shared
 * AuthModel. Data source lookups are cached for five minutes in the process-wide
 * MemoryCache.Default. Several methods catch exceptions, log them and return an empty or default
 * result, so callers see failure as an empty list, null, None or an empty array.
 */
using Common.Logging;
using Common.IO;
using System;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using System.Collections.Generic;
using System.Linq;
using VxMap.VxAPI.Models;
using Dranetia.Serenity.Interfaces.Transport;
using VxMap.API.Services;
using VxMap.VxAPI.Extensions;
using System.Reactive.Linq;
using VxMap.API.Models.DataSource;
using VxMap.API.Util;
using Dranetia.Serenity.Resources;
using Newtonsoft.Json;
using Dranetia.Serenity.Resources.Requests;
using VxMap.VxAPI.Properties;
using Newtonsoft.Json.Linq;
using Dranetia.Serenity.Enums;
using Prism.Logging;
using System.Net;
using System.Net.Security;
using System.Runtime.Caching;
using System.Security.Cryptography.X509Certificates;

namespace VxMap.VxAPI.Services
{
	public class VxRepository : IDisposable, IVxRepository
    {
        private const string PropertyDataSourceId = "data_source_id";

		private readonly ILogger _logger;
        private readonly IFileIO _fileIO;
		private readonly SystemModel _systemModel;
        private readonly AuthModel _authModel;
        private readonly ISerRepository _serRepository;
        /// <summary>
        /// Image types a non-esri drawing must have to be listed as a map; read only by
        /// IsValidDrawing.
        /// </summary>
        private List<DrawingImageType> DrawingMimeTypes = new List<DrawingImageType>() {DrawingImageType.Jpeg, DrawingImageType.Png, DrawingImageType.Tiff,
            DrawingImageType.Raster, DrawingImageType.RasterNightVision, DrawingImageType.Geodatabase};

        static VxRepository()
        {
            // Runs once before the type is first used. ServicePointManager.SecurityProtocol is
            // process-wide, so this sets the allowed TLS versions for every
            // ServicePointManager-based connection in the application, not just this class's.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |
                SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        public VxRepository(AuthModel authModel, ISerClientFactory serClientFactory, ISerRepository serRepository, ILogger logger, IFileIO fileIO)
        {
            _authModel = authModel;
			_logger = logger;
            // The SystemModel is created and owned here, built from the same AuthModel, factory,
            // repository and logger; Dispose releases it.
            _systemModel = new SystemModel(authModel, serClientFactory, serRepository, logger);
            _serRepository = serRepository;
            _fileIO = fileIO;

            // EventManager receives this repository and the system model, so it must be built
            // after _systemModel is assigned.
            EventManager = new EventManager(logger, _systemModel, this, serRepository);
        }

        public EventManager EventManager { get; }

        public async Task<Maybe<byte[]>> GetSnapshot(string snapshotUri)
        {
            try
            {
                using (var client = new SerenityWebClient(_authModel, _logger))
                {
                    return Maybe.Create(await client.DownloadDataTaskAsync(snapshotUri));
                }
            }
            catch (Exception e)
            {
                // Any download or authentication error is only logged; the caller gets Maybe None
                // instead of an exception.
                _logger.Log("Threw while getting snapshot", e);
            }
            return Maybe<byte[]>.None;
        }

        public async Task<List<MapInfo>> GetMapsWithResource(string resourceId)
        {
            var results = new List<MapInfo>();
            try
            {
                _logger.Log($"Attempting to find maps that contain resource: {resourceId}");

                var system = await _systemModel.Get();
                var cancellationToken = new System.Threading.CancellationTokenSource();
                var drawings = await system.GetDrawingsAsync();
                // Only drawings accepted by IsValidDrawing are searched, and each one's markers
                // are fetched. The first marker whose resource ID matches ends that drawing's
                // search, so each drawing adds at most one MapInfo.
                foreach (var drawing in drawings.DrawingItems.Where(d => IsValidDrawing(d)))
                {
                    foreach (var marker in await drawing.GetMarkers(data =>
                     {
                         return !cancellationToken.IsCancellationRequested;
                     }, true))
                    {
                        if (marker.ResourceRef?.Id == resourceId)
                        {
                            _logger.Log($"Found {marker.Name ?? "marker"} on {drawing.Name}");
                            var initialViewPoint = new InitialMapViewpointModel(marker.X, marker.Y);
                            // The matching marker's X and Y become the initial viewpoint. Drawings
                            // whose Provider is "serenity" get WKID 3395, and every other provider
                            // gets 4326.
                            if (drawing.Provider == "serenity")
                            {
                                initialViewPoint.WKID = 3395;
                            }
                            else
                            {
                                initialViewPoint.WKID = 4326;
                            }
                            results.Add(new MapInfo(drawing, initialViewPoint));
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure partway through still returns the maps found before it, so the list
                // may be partial.
                _logger.Log(e);
            }
            return results;
        }

        public async Task<ISerDrawing> GetDrawingById(string id)
        {
            // A null or blank id throws before any server call. An unknown id or a server error
            // yields null instead.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentNullException(nameof(id));
            }

            ISerDrawing drawing = null;
            try
            {
                var system = await _systemModel.Get();
                var drawings = await system.GetDrawingsAsync();
                drawing = drawings.DrawingItems.
                    FirstOrDefault(d => IsValidDrawing(d) && d.ID == id);
            }
            catch (Exception e)
            {
                _logger.Log(e);
            }
            return drawing;
        }

        public InitialMapViewpointModel GetInitialWorldMapView(ISerDrawing drawing)
        {
            try
            {
                // The setting holds latitude, longitude and scale as text, in that order. A failed
                // TryParse leaves 0, which passes the latitude and longitude checks but fails the
                // scale check.
                var view = Settings.Default.InitialWorldView;

                double latitude;
                double.TryParse(view[0], out latitude);
                if (latitude < -90 || latitude > 90)
                {
                    throw new ArgumentOutOfRangeException($"Latitude {latitude} is out of range. Should be between -90 and 90.");
                }
                double longitude;
                double.TryParse(view[1], out longitude);
                if (longitude < -180 || longitude > 180)
                {
                    throw new ArgumentOutOfRangeException($"Longitude {longitude} is out of range. Should be between -180 and 180.");
                }
                double scale;
                double.TryParse(view[2], out scale);
                if (scale <= 0)
                {
                    throw new ArgumentOutOfRangeException($"Scale {scale} is out of range. Should be above 0.");
                }

                // The constructor takes longitude first, the reverse of the setting's first two
                // entries.
                return new InitialMapViewpointModel(longitude, latitude, scale);
            }
            catch (Exception e)
            {
                // A range error, a setting with fewer than three entries or any other exception
                // falls back to fixed values, so a viewpoint is always returned.
                _logger.Log(e);
                return new InitialMapViewpointModel(-97.6651039959108, 40.1114414595767, 32606482.571375765);
            }
        }

		public async Task<List<MapInfo>> GetMaps()
        {
            // Unlike the other drawing lookups, errors here are not caught and reach the caller.
            // Valid drawings are sorted by name. Esri drawings get the configured world viewpoint,
            // and the rest are created without one.
            var system = await _systemModel.Get();
            var drawings = await system.GetDrawingsAsync();
            return new List<MapInfo>(drawings.DrawingItems
                .Where(d => IsValidDrawing(d))
                .OrderBy(d => d.Name)
                .Select(d =>
                {
                    if (d.Provider == "esri")
                    {
                        var initialViewpoint = GetInitialWorldMapView(d);
                        return new MapInfo(d, initialViewpoint);
                    }

                    return new MapInfo(d);
                }));
        }

        /// <summary>
        /// A drawing counts only if it is an esri map, a JPEG, PNG or TIFF image or a raster or geodatabase map (the
        /// image types MapModelFactory opens), unless
        /// TestLock.TestLocked is set, in which case every drawing counts.
        /// </summary>
        private bool IsValidDrawing(ISerDrawing drawing)
        {
            return TestLock.TestLocked || drawing.Provider == "esri" || DrawingMimeTypes.Contains(drawing.ImageType);
        }

		public async Task<bool> DataSourceExists(int number)
        {
            // Number 0 is answered false without a cache or server lookup. Any other number goes
            // through GetDataSource, which may answer from the cache.
            if (number == 0)
            {
                return false;
            }

            var dataSource = await GetDataSource(number);

            return dataSource != null;
        }

		public async Task<Maybe<string>> GetDataSourceIdFromNumber(int number)
        {
            // There is no zero shortcut here: 0 is looked up like any other number, and a miss
            // gives None.
            var dataSource = await GetDataSource(number);
            if (dataSource == null)
            {
                return Maybe<string>.None;
            }

            return Maybe.Create(dataSource.ID);
        }

        public async Task<T> GetDataObject<T>(string key) where T : class
        {
            var system = await _systemModel.Get();
            var user = await system.GetUserAsync();
            var objects = await user.GetSerDataObjectsAsync();
            // Uses the first of the current user's data objects whose ClientType equals key, and
            // deserializes its Data JSON into T.
            var dataObject = objects.Items.FirstOrDefault(p => p.ClientType.Equals(key));

            if (dataObject == null)
            {
                _logger.LogThenThrow(new Exception($"Could not find data object with key {key}."));
            }

            return JsonConvert.DeserializeObject<T>(dataObject.Data);
        }

        public async Task UpdateDataObject<T>(T data, string key) where T : class
        {
            var json = JsonConvert.SerializeObject(data);
            // This check runs before any server call, so a rejected value leaves the stored
            // objects untouched.
            if (string.IsNullOrWhiteSpace(json))
            {
                _logger.LogThenThrow(new Exception($"Object serialized to an empty or null string."));
            }

            var system = await _systemModel.Get();
            var user = await system.GetUserAsync();
            var dataobjects = await user.GetSerDataObjectsAsync();
            // Existing objects under the key are deleted before the new one is added, keeping one
            // object per key. An object that cannot be deleted is only logged and stays alongside
            // the new one.
            var currentObjects = dataobjects.Items.Where(p => p.ClientType.Equals(key));
            foreach (var dataObject in currentObjects)
            {
                if (dataObject.CanDelete)
                {
                    await dataObject.DeleteAsync();
                }
                else
                {
                    _logger.Log($"Could not delete old data object {key}.");
                }
            }

            // The replacement is added with Global false through the same user data object
            // collection that was read above.
            var newDataSource = new SerNewDataObjectRequest(key, json)
            {
                Global = false
            };
            await dataobjects.AddDataObjectAsync(newDataSource);
        }

        public IObservable<IDataSource> GetAllDataSources()
        {

            // Each page from the repository observable is flattened into its items and mapped to
            // DataSourceModel. A missing Number becomes -1, and any device type other than FIXED
            // is reported as PTZ.
            return _serRepository.GetAllDataSourcesAsync().Observable.
                SelectMany(pi => pi.Data).
                Select(ds => new DataSourceModel
                {
                    ID = ds.ID,
                    Name = ds.Name,
                    Number = ds.Number ?? -1,
                    DataSourceType = ds.GetDeviceType() == Dranetia.Serenity.Interfaces.DataSourceType.FIXED ? VxMap.API.Models.DataSource.DataSourceType.Fixed : VxMap.API.Models.DataSource.DataSourceType.PTZ
                });
        }

        public async Task<bool> IsVxMapsSupported()
        {
            try
            {
                using (var webClient = new SerenityWebClient(_authModel, _logger))
                {
                    var version = await webClient.DownloadStringTaskAsync(new Uri(_authModel.HostBase, "system/versions"));
                    // The body of system/versions is searched as plain text for the quoted strings
                    // "4.8" or "5.0"; either one counts as supported. Any request error leads to
                    // false.
                    var result = version.Contains("\"4.8\"") || version.Contains("\"5.0\"");
                    if (result)
                    {
                        _logger.Log("Serenity 4.8 found.");
                    }
                    else
                    {
                        _logger.Log("Serenity 4.8 NOT found. Maps will not load.", Category.Exception, Priority.High);
                    }
                    return result;
                }

            }
            catch (Exception e)
            {
                _logger.Log(e);
            }
            return false;
        }

        public async Task<ISerDataSource> GetDataSource(int number)
        {
            // Entries are cached per number for five minutes of absolute time in
            // MemoryCache.Default, which every instance in the process shares. Only hits are
            // stored, so a number with no data source is asked of the server on every call.
            var cacheId = $"GetDataSource-{number}";
            var dataSource = MemoryCache.Default.Get(cacheId) as ISerDataSource;
            if (dataSource == null)
            {
                var system = await _systemModel.Get();
                var source = await system.GetDataSourcesByDataSourceNumbersAsync(new[] { number });
                if (source.Any())
                {
                    // When several sources come back for the number, the first is used.
                    dataSource = source.First();
                    MemoryCache.Default.Set(cacheId, dataSource, DateTimeOffset.Now.AddMinutes(5));
                }
            }
            return dataSource;
        }

        public async Task<List<ISerDataSource>> GetDataSources(IEnumerable<string> tagNames)
        {
            var tags = tagNames as string[] ?? tagNames.ToArray();

            // The key joins tag names with "-" in the given order, so ["a","b"] and ["b","a"] are
            // cached separately.
            var cacheId = $"GetDataSourcesByTag-{string.Join("-", tags)}";

            var dataSource = MemoryCache.Default.Get(cacheId) as List<ISerDataSource>;
            if (dataSource == null)
            {
                var system = await _systemModel.Get();
                // The result of this device lookup is discarded; the returned list comes from
                // _serRepository.
                await system.GetDevicesByTagAsync(tags, new List<ISerTag>());
                dataSource = (await _serRepository.GetDataSourcesByTagAsync(tags)).ToList();
                // The list is cached even when empty, so an empty result is reused for five
                // minutes.
                MemoryCache.Default.Set(cacheId, dataSource, DateTimeOffset.Now.AddMinutes(5));
            }

            return dataSource;
        }

        public async Task<List<ISerTag>> GetTags()
        {
            // The system model is awaited before the repository is read, but its result is not
            // used here.
            await _systemModel.Get();
            return (await _serRepository.Tags.GetAsync()).ToList();
        }

        internal async Task<IEnumerable<ISerSituation>> GetSituations()
        {
            var system = await _systemModel.Get();
            return await system.GetSituations();
        }

        public async Task<ISerDataSource> GetDataSource(string id)
        {
            // The key format matches GetDataSource(int), so both overloads share one key space. As
            // in that overload, only found sources are cached.
            var cacheId = $"GetDataSource-{id}";
            var dataSource = MemoryCache.Default.Get(cacheId) as ISerDataSource;
            if (dataSource == null)
            {
                dataSource = await _serRepository.GetDataSourceAsync(id);
                if (dataSource != null)
                {
                    MemoryCache.Default.Set(cacheId, dataSource, DateTimeOffset.Now.AddMinutes(5));
                }
            }
            return dataSource;
        }

        public async Task<ISerAccessPoint> GetAccessPoint(string id)
        {
            ISerAccessPoint accessPoint = null;

            var system = await _systemModel.Get();
            var devices = await system.GetDevicesAsync(type: DeviceType.AccessControl);
            // Every access-control device is queried, because break leaves only the inner loop. A
            // match on a later device therefore replaces an earlier one. A null id throws on Trim.
            foreach (var device in devices)
            {
                var resources = await device.GetAccessPointsAsync();

                foreach (var apntResource in resources)
                {
                    // The trimmed id is compared case-insensitively using the current culture, so
                    // " ap1 " matches "AP1".
                    if (apntResource.ID.Equals(id.Trim(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        accessPoint = apntResource;
                        break;
                    }
                }
            }
            return accessPoint;
        }


        public async Task<ISerAlarmInput> GetAlarmInput(string id)
        {
            ISerAlarmInput alarmInput = null;

            var system = await _systemModel.Get();
            var alarms = await system.GetSerAlarmInputs(false);

            foreach (var alarm in alarms.Alarms)
            {
                // The first alarm input whose Id matches the trimmed id, ignoring case, wins. If
                // none matches, null is returned.
                if (alarm.Id.Equals(id.Trim(), StringComparison.CurrentCultureIgnoreCase))
                {
                    alarmInput = alarm;
                    break;
                }
            }

            return alarmInput;
        }

        public async Task<byte[]> GetMapData(string imageUri)
        {
            _logger.Log($"Attempting to load map data from server at {imageUri}.");
			if (string.IsNullOrWhiteSpace(imageUri))
            {
                // A blank URI is reported through LogThenThrow before any network call.
                _logger.LogThenThrow(new Exception("Could not load empty image URI."));
            }

            try
            {                
                // This call sits inside the try, so its failures also produce the empty result
                // below.
                await _systemModel.EnsureAuthKey();

                using (var webClient = new SerenityWebClient(_authModel, _logger))
                {
                    return await webClient.DownloadDataTaskAsync(imageUri);
                }
            }
            catch (Exception e)
            {
                _logger.Log(new Exception($"Failed to get map data {imageUri} from VideoXpert", e));
                // Failure returns an empty array, not null, so callers must detect failure by a
                // Length of 0.
                return new byte[] { };
            }

        }

        public void Dispose()
        {
            // EventManager is disposed before the SystemModel it was built with.
            EventManager.Dispose();
            _systemModel.Dispose();
        }
    }
}
