/*
 * Loads a data source by ID through the repository, collects the data interfaces it can stream
 * from, and picks which of them to use from a requested quality adjusted for the available
 * bandwidth. SetUpDataSource has to run first: it clears the earlier state, sets DataSource, fills
 * the available list and then runs the selection. The selection falls back to cheaper choices,
 * ending with MJPEG, and throws if no MJPEG interface exists. The first and second selected
 * entries are exposed as the primary and secondary interfaces. GetVideoConfiguration combines the
 * loaded source, the system and application configuration and user preferences into a playback
 * configuration, and returns a neutral one when no source is loaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    /// <summary>
    /// This class is in charge of applying the data source rule.
    /// </summary>
    public class CellDataSourceHelper : ICellDataSourceHelper
    {
        private readonly IConfigurationProvider _configProvider;
        private readonly ISerRepository _serRepository;
        private readonly IClipManager _clipManager;
        private readonly VideoQualityAdjuster _videoQualityAdjuster;

        /// <summary>
        /// Filled only by SetUpDataSource; every selection helper filters this list.
        /// </summary>
        private readonly List<ISerDataInterface> _availableDataInterfaces;
        /// <summary>
        /// Order matters: index 0 is the primary interface and index 1 the secondary. Only standard
        /// selection can add more than one entry.
        /// </summary>
        private readonly List<ISerDataInterface> _selectedDataInterfaces;

        /// <summary>
        /// Repository lookups slower than this are logged as warnings.
        /// </summary>
        private static readonly TimeSpan GET_DATASOURCE_LOG_THRESHOLD = TimeSpan.FromSeconds(1);

        public CellDataSourceHelper(
            IConfigurationProvider configProvider,
            Shared.Util.ISecurityManager securityManager,
            IClipManager clipManager
        )
        {
            _clipManager = clipManager;
            _configProvider = configProvider;
            _serRepository = securityManager.Repository;
            _videoQualityAdjuster = new VideoQualityAdjuster();

            _availableDataInterfaces = new List<ISerDataInterface>();
            _selectedDataInterfaces = new List<ISerDataInterface>();
        }

        public IReadOnlyList<ISerDataInterface> AvailableDataInterfaces => _availableDataInterfaces;

        public IReadOnlyList<ISerDataInterface> SelectedDataInterfaces => _selectedDataInterfaces;

        public ISerDataSource DataSource { get; private set; }

        /// <summary>
        /// Both return null when fewer interfaces are selected, for example before setup or after a
        /// selection that adds one entry.
        /// </summary>
        public ISerDataInterface PrimaryDataInterface => SelectedDataInterfaces.FirstOrDefault();
        public ISerDataInterface SecondaryDataInterface => SelectedDataInterfaces.ElementAtOrDefault(1);
        
        public async Task SetUpDataSource(string dataSourceId,
            VideoQuality requestedQuality,
            StorageSource dataStorageSource = StorageSource.Both,
            bool forceRefresh = false
        )
        {
            if (string.IsNullOrWhiteSpace(dataSourceId))
            {
                throw new ArgumentException("dataSourceId must have a value.");
            }

            // Reset runs before the lookup, so a failed or throwing lookup leaves DataSource null
            // and both lists empty instead of keeping the previous source's interfaces.
            Reset();

            var sw = Stopwatch.StartNew();
            DataSource = await _serRepository.GetDataSourceAsync(dataSourceId, forceRefresh);
            sw.Stop();

            if (sw.Elapsed > GET_DATASOURCE_LOG_THRESHOLD)
            {
                Log.Warn($"Getting datasource with ID {dataSourceId} took {sw.ElapsedMilliseconds}ms.");
            }

            if (DataSource == null)
            {
                throw new DataSourceNotFoundException();
            }

            // The list was cleared by Reset, so interfaces do not pile up across calls.
            _availableDataInterfaces.AddRange(await GetDataInterfaceList(dataStorageSource));
            
            if (!_availableDataInterfaces.Any())
            {
                throw new DataInterfaceNotFoundException("No interfaces found for this data source.");
            }

            Log.Debug($"\"{DataSource.Name}\" Storage={dataStorageSource} {AvailableDataInterfaces?.Count} DataInterfaces, first={AvailableDataInterfaces?.FirstOrDefault()}");

            // Selection can throw DataInterfaceNotFoundException from the MJPEG fallback, which
            // leaves DataSource set but nothing selected.
            AssignDataInterfaces(requestedQuality);
        }

        protected async Task<IList<ISerDataInterface>> GetDataInterfaceList(StorageSource dataStorageSource)
        {
            // None, Remote and Both use the source's own interface list. Only Local asks the clip
            // manager for a clip and uses that clip's interfaces. A missing clip gives an empty
            // list, which SetUpDataSource turns into an exception.
            switch (dataStorageSource)
            {
                case StorageSource.None:
                case StorageSource.Remote:
                case StorageSource.Both:
                    return DataSource.DataInterfaces;
                case StorageSource.Local:
                    var clip = await _clipManager.GetAnyClipAsync(DataSource, dataStorageSource);
                    return clip?.SerClip?.DataInterfaces ?? new List<ISerDataInterface>();
                default:
                    return new List<ISerDataInterface>();
            }
        }

        public VideoConfiguration GetVideoConfiguration(
            ICellParentTabViewModel parentTabViewModel,
            VideoRotation rotation,
            bool forceDowngrade,
            ISerPhxUserPreferences userPreferences,
            bool showSimpleMotionOverlay,
            bool showAnalyticsDrawingDataOverlay,
            bool showLatencyMeasurementTool
        )
        {
            // No source is loaded, so a configuration that selects no pipeline is returned.
            if (DataSource is null)
            {
                Log.Debug("null DataSource");
                return new VideoConfiguration(PipelineType.None,
                    VideoQuality.Full,
                    ServerConnectionBandwidth.InfiniteWithoutCap,
                    ProtocolType.Auto);
            }

            // The null-coalescing operator binds tighter than the conditional, so a null tab or
            // tab definition counts as not sequencing and gives an empty string.
            var webGuid = parentTabViewModel?.TabDefinition?.IsSequence ?? false ? "&sequencing=true" : string.Empty;
            var systemConfig = _configProvider.GetSystemConfiguration(DataSource.SystemId);
            var opsCenterConfig = _configProvider.GetOpsCenterConfiguration();
            var aspectRatioMode = CalculateAspectRatioMode(opsCenterConfig, parentTabViewModel);

            // Quality comes from the tab, not from the bandwidth-adjusted quality used for
            // selection. GPU decoding defaults to on when the setting is unset.
            return new VideoConfiguration(
                DataSource.DeviceInfo.PipelineType,
                parentTabViewModel.VideoQuality,
                systemConfig.ServerConnectionBandwidth,
                Protocol,
                rotation,
                forceDowngrade,
                _serRepository.GetAuthToken(DataSource.SystemId),
                webGuid,
                opsCenterConfig.EnableGpuDecoding ?? true,
                aspectRatioMode,
                userPreferences.WANStreamingOption == WANStreamingOptions.Data,
                userPreferences.ShowTopOverlayBar,
                userPreferences.UseLiveLabelForTimestamp,
                showSimpleMotionOverlay,
                showAnalyticsDrawingDataOverlay,
                showLatencyMeasurementTool
            );
        }

        /// <summary>
        /// Casts an int value to a valid server connection bandwidth value.
        /// It will set it to infinite if the value is out of bounds.
        /// </summary>
        public static ServerConnectionBandwidth ConvertIntToServerConnectionBandwidth(int bandwidth)
        {
            // Any int can be cast to the enum, so IsDefined checks whether it matches a declared
            // member; any value that matches none becomes Infinite.
            var availableBandwidth = (ServerConnectionBandwidth)bandwidth;
            return Enum.IsDefined(typeof(ServerConnectionBandwidth), availableBandwidth)
                ? availableBandwidth
                : ServerConnectionBandwidth.Infinite;
        }

        private void AssignDataInterfaces(VideoQuality requestedQuality)
        {
            var systemConfig = _configProvider.GetSystemConfiguration(DataSource.SystemId);
            // When the source has a member, the member's bandwidth overrides the system-wide
            // setting.
            var availableBandwidth = DataSource.Member == null
                ? systemConfig.ServerConnectionBandwidth
                : ConvertIntToServerConnectionBandwidth(DataSource.Member.Bandwidth);
            // The adjuster may lower the requested quality to fit the bandwidth, and that lowered
            // value drives the choice below.
            requestedQuality = _videoQualityAdjuster.AdjustQualityForBandwidth(availableBandwidth, requestedQuality);

            // None selects nothing. Any quality not listed, such as full quality, takes every
            // suitable RTSP interface.
            switch (requestedQuality)
            {
                case VideoQuality.Mjpeg15:
                case VideoQuality.Mjpeg30:
                    AssignMjpegDataInterface();
                    break;
                case VideoQuality.SecondaryStream:
                    // If there are not secondary streams, it will revert to D1.
                    AssignSecondaryStreamDataInterace();
                    break;
                case VideoQuality.D1:
                    AssignD1DataInterface();
                    break;
                case VideoQuality.SIF:
                    AssignSIFDataInterface();
                    break;
                case VideoQuality.None:
                    break;
                default:
                    AssignStandardDataInterfaces();
                    break;
            }

            Log.Debug($"Primary={_selectedDataInterfaces.FirstOrDefault()} Secondary={_selectedDataInterfaces.ElementAtOrDefault(1)}");
        }

        private List<ISerDataInterface> GetRtspInterfaces()
        {
            // Sorting on !IsMulticast puts multicast first, because false sorts before true;
            // non-transcoded streams then come before transcoded ones. For example, {unicast
            // transcoded, multicast raw, unicast raw} becomes multicast raw, unicast raw, unicast
            // transcoded.
            return AvailableDataInterfaces
                .Where(p => p.Protocol == StreamProtocol.Rtsp)
                .OrderBy(p => !p.IsMulticast)
                .ThenBy(p => p.IsTranscoded)
                .ToList();
        }

        private List<ISerDataInterface> GetUnicastRtspInterfaces()
        {
            // The ranking from GetRtspInterfaces is kept after the multicast entries are removed.
            return GetRtspInterfaces().Where(p => p.IsMulticast == false).ToList();
        }

        private List<ISerDataInterface> GetMjpegInterfaces()
        {
            return AvailableDataInterfaces
                .Where(p => p.Protocol == StreamProtocol.Mjpeg)
                .ToList();
        }

        private List<ISerDataInterface> GetRtspInterfacesForProtocol(ProtocolType protocol)
        {
            // Auto is the only value that allows multicast interfaces.
            if (protocol == ProtocolType.Auto)
            {
                return GetRtspInterfaces();
            }

            // It will not even search for multicast interfaces if the desired protocol is TCP or UDP
            if (protocol.HasFlag(ProtocolType.TCP) || protocol.HasFlag(ProtocolType.UDP))
            {
                return GetUnicastRtspInterfaces();
            }

            // A protocol with neither the TCP nor the UDP bit, for example after masking by the
            // member's capability, yields no RTSP interfaces, so callers fall back to MJPEG.
            return new List<ISerDataInterface>();
        }

        private ProtocolType Protocol
        {
            get
            {
                // This is evaluated on every access and re-reads the system configuration. It
                // depends on DataSource being set. The desired protocol is intersected bitwise
                // with the member's RTSP capability; for example, a TCP|UDP request against a
                // TCP-only member leaves TCP.
                var protocol = _configProvider.GetSystemConfiguration(DataSource.SystemId).GetDesiredProtocol();
                if (DataSource.Member != null)
                {
                    protocol &= DataSource.Member.RtspCapability;
                }

                return protocol;
            }
        }

        private void AssignStandardDataInterfaces()
        {
            // Every permitted RTSP interface is added in ranked order, so the best-ranked one
            // becomes primary and the next one secondary.
            var rtspInterfaces = GetRtspInterfacesForProtocol(Protocol);

            if (!rtspInterfaces.Any())
            {
                Log.Debug($"No RTSP interface found on the given datasource for {Protocol}. Using MJPEG.");
                AssignMjpegDataInterface();
                return;
            }

            _selectedDataInterfaces.AddRange(rtspInterfaces);
        }

        private void AssignSecondaryStreamDataInterace()
        {
            var rtspInterfaces = GetRtspInterfacesForProtocol(Protocol);

            if (!rtspInterfaces.Any())
            {
                Log.Debug($"No RTSP interface found on the given datasource for {Protocol}. Using MJPEG.");
                AssignMjpegDataInterface();
                return;
            }

            // The best-ranked interface is deliberately skipped. Only the second-ranked one is
            // selected, and it is placed alone at index 0.
            var primaryDataInterface = rtspInterfaces.First();
            var secondaryDataInterface = rtspInterfaces.ElementAtOrDefault(1);

            if (secondaryDataInterface != null)
            {
                _selectedDataInterfaces.Add(secondaryDataInterface);
            }

            Log.Debug($"Ignoring primary interface {primaryDataInterface} in favor of {secondaryDataInterface}");

            // The list was emptied by Reset, so it is empty here only when there was no second
            // RTSP interface.
            if (!_selectedDataInterfaces.Any())
            {
                Log.Debug($"No secondary RTSP interface found on the given datasource for {Protocol}. Using D1.");
                AssignD1DataInterface();
            }
        }

        private void AssignD1DataInterface()
        {
            // Only transcoded D1 streams qualify, and the first in ranked order wins. With none,
            // selection falls back to SIF.
            var transcodedInterfaces = GetRtspInterfacesForProtocol(Protocol)
                .Where(p => p.IsTranscoded && p.IsD1Resolution())
                .ToList();

            if (!transcodedInterfaces.Any())
            {
                Log.Debug($"No D1 RTSP interface found on the given datasource for {Protocol}. Using SIF.");
                AssignSIFDataInterface();
                return;
            }

            _selectedDataInterfaces.Add(transcodedInterfaces.First());
        }
        
        private void AssignSIFDataInterface()
        {
            // This mirrors the D1 step for transcoded SIF streams, and falls back to MJPEG when
            // none exist.
            var nonD1Interfaces = GetRtspInterfacesForProtocol(Protocol)
                .Where(p => p.IsTranscoded && p.IsSIFResolution())
                .ToList();

            if (!nonD1Interfaces.Any())
            {
                Log.Debug($"No SIF RTSP interface found on the given datasource for {Protocol}. Using MJPEG.");
                AssignMjpegDataInterface();
                return;
            }

            _selectedDataInterfaces.Add(nonD1Interfaces.First());
        }

        private void AssignMjpegDataInterface()
        {
            // This is the end of every fallback chain. It takes the first MJPEG interface in
            // source order, and throws when there is none, so a failed setup selects nothing.
            var mjpegInterfaces = GetMjpegInterfaces();

            if (!mjpegInterfaces.Any())
            {
                throw new DataInterfaceNotFoundException("No MJPEG interface found on the given datasource.");
            }

            _selectedDataInterfaces.Add(mjpegInterfaces.First());
        }

        private void Reset()
        {
            // All three pieces of state are cleared together, so the selection never mixes
            // interfaces from two sources.
            _availableDataInterfaces.Clear();
            DataSource = null;
            _selectedDataInterfaces.Clear();
        }

        private VideoAspectRatioMode CalculateAspectRatioMode(ConfigurationModel configModel,
            ICellParentTabViewModel parentTab)
        {
            // In shared workstation mode the configured aspect ratio overrides the tab's own
            // setting.
            return configModel.WorkstationMode == WorkstationModeOption.Shared
                ? configModel.SharedModeAspectRatioMode
                : parentTab.VideoAspectRatio;
        }
    }
}
