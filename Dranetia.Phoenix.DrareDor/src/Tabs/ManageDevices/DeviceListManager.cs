/*
 * Keeps flat, keyed master lists of devices and of every device's data sources, alarm inputs,
 * relay outputs and access points, and keeps them in step as device pages arrive from a client
 * service. Refresh feeds each page into the list overloads of Add, which pass each device to the
 * single-device Add. That method either inserts the device or merges it into the existing entry,
 * syncs the four child lists, drops children that are gone, and sends a DeviceListMessage unless a
 * major change is in progress. Remove and Clear undo the same lists, and Clear also cancels the
 * refresh stored in _currentRefreshCancellation. The name and status change handlers edit entries
 * in place. The discovery and generic-device requests are built around this instance so that they
 * can feed devices back into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Diagnostics;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight.Messaging;
using System.Threading;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Owns the master lists the rest of the tab binds to; all mutations go through the methods
    /// below so that the device list and the four child lists stay consistent with one another.
    /// </summary>
    public class DeviceListManager : SeObservableObject, IDeviceListManager
    {
        #region fields...

        /// <summary>
        /// Resolved through Value only when a discovery or generic-device request is created, not
        /// at construction.
        /// </summary>
        private readonly Lazy<DrareDor.Services.WindowManager.IGlobalWindowManager> _globalWindowManagerProvider;
        /// <summary>
        /// Supplies the selected site and the VX-system flag used when computing icon names, and is
        /// handed on to discovery requests.
        /// </summary>
        private readonly ISiteListManager _siteManager;
        /// <summary>
        /// Resolved only inside CreateDeviceDiscoveryRequest.
        /// </summary>
        private readonly Lazy<IRemoteDiscoveryService> _remoteDiscoveryServiceProvider;

        /// <summary>
        /// Holds the token source of the refresh in flight, so that Clear can cancel it; Refresh
        /// sets it and clears it again only when it ends without cancellation.
        /// </summary>
        private CancellationTokenSource _currentRefreshCancellation;

        /// <summary>
        /// Backing field for IsRefreshing; it is changed through Set so that bindings are notified.
        /// </summary>
        private bool _isRefreshing;


        #endregion fields...

        #region constructors...

        /// <summary>
        /// Holds the latest request handed out by CreateDeviceDiscoveryRequest; it is checked to
        /// refuse a second discovery while one is still running.
        /// </summary>
        public DeviceDiscoveryRequest DeviceDiscoveryRequest { get; private set; }

        #endregion

        #region Method

        /// <summary>
        /// The data-source key is the DataSourceID alone, so two data sources with the same ID,
        /// even on different devices, share one entry in DataSourcesMasterList.
        /// </summary>
        private static string GetKey(DataSourceModel ds)
        {
            return GetKey(ds.DataSourceID);
        }

        private static string GetKey(string dataSourceId)
        {
            return dataSourceId;
        }

        /// <summary>
        /// Alarm inputs and relay outputs share DeviceIOsMasterList, so their SourceID values share
        /// one key space.
        /// </summary>
        private static string GetAlarmOrRelayKey(ISourceTag alarmOrRelay)
        {
            return alarmOrRelay.SourceID;
        }

        /// <summary>
        /// Access points are keyed by their ID.
        /// </summary>
        private static string GetAccessPointKey(AccessPointModel accessPoint)
        {
            return accessPoint.ID;
        }

        #endregion

        #region properties...

        /// <summary>
        /// Gets or sets a value indicating whether the devices are being refreshed.
        /// </summary>
        public bool IsRefreshing
        {
            // Exposes the flag that Refresh sets at its start and clears in its finally block, but
            // only when the refresh was not cancelled.
            get => _isRefreshing;
            // Set raises change notification only when the value actually changes.
            set => Set(ref _isRefreshing, value);
        }

        /// <summary>
        /// This list contains all devices.
        /// </summary>
        public KeyedList<string, DrareDorDeviceModel> MasterList { get; } =
            new ObservableKeyedList<string, DrareDorDeviceModel>(device => GetDeviceKey(device));

        /// <summary>
        /// This list contain all dataSources from all devices.
        /// </summary>
        public KeyedList<string, DrareDorDataSourceModel> DataSourcesMasterList { get; } =
            new ObservableKeyedList<string, DrareDorDataSourceModel>(ds => GetKey(ds));

        /// <summary>
        /// This list contain all alarmInputs and RelayOutputs from all devices.
        /// </summary>
        public KeyedList<string, ISourceTag> DeviceIOsMasterList { get; } =
            new ObservableKeyedList<string, ISourceTag>(alarmOrRelay => GetAlarmOrRelayKey(alarmOrRelay));

        /// <summary>
        /// This list contain all access points from all devices.
        /// </summary>
        public KeyedList<string, DrareDorAccessPointModel> AccessPointMasterList { get; } =
            new ObservableKeyedList<string, DrareDorAccessPointModel>(accessPoint => GetAccessPointKey(accessPoint));

        #endregion properties

        #region Constructor

        public DeviceListManager(Lazy<DrareDor.Services.WindowManager.IGlobalWindowManager> globalWindowManagerProvider, ISiteListManager siteManager, Lazy<IRemoteDiscoveryService> remoteDiscoveryService)
        {
            _globalWindowManagerProvider = globalWindowManagerProvider;
            _siteManager = siteManager;
            _remoteDiscoveryServiceProvider = remoteDiscoveryService;
        }

        #endregion Constructor

        #region methods...



        /// <summary>
        /// Cancellable batch overload used by Refresh for each page. Null or empty input does
        /// nothing. With performingMajorChange, all four lists stay inside nested MajorChange
        /// scopes for the whole batch, and the per-device messages are suppressed.
        /// </summary>
        public void Add(IList<DrareDorDeviceModel> devices, bool performingMajorChange, CancellationToken cancellationToken)
        {
            if (devices == null || devices.Count <= 0)
            {
                return;
            }

            if (performingMajorChange)
            {
                // The scopes are opened device list first and disposed in reverse order, including
                // when ThrowIfCancellationRequested throws partway through.
                using (MasterList.MajorChange.Begin())
                {
                    using (DataSourcesMasterList.MajorChange.Begin())
                    {
                        using (DeviceIOsMasterList.MajorChange.Begin())
                        {
                            using (AccessPointMasterList.MajorChange.Begin())
                            {
                                foreach (DrareDorDeviceModel device in devices)
                                {
                                    Add(device, performingMajorChange);
                                    // Cancellation is checked after each device, so a cancelled
                                    // batch keeps the devices already merged, including the one
                                    // just processed.
                                    cancellationToken.ThrowIfCancellationRequested();
                                }
                            }
                        }
                    }
                }

                return;
            }

            // Without a major change, each device is merged and announced through its own
            // DeviceListMessage.
            foreach (DrareDorDeviceModel device in devices)
            {
                Add(device, performingMajorChange);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Same batching as the overload above but without cancellation checks; Refresh uses it for
        /// the whole list when paging is disabled.
        /// </summary>
        public void Add(IList<DrareDorDeviceModel> devices, bool performingMajorChange)
        {
            if (devices == null || devices.Count <= 0)
            {
                return;
            }

            if (performingMajorChange)
            {
                using (MasterList.MajorChange.Begin())
                {
                    using (DataSourcesMasterList.MajorChange.Begin())
                    {
                        using (DeviceIOsMasterList.MajorChange.Begin())
                        {
                            using (AccessPointMasterList.MajorChange.Begin())
                            {
                                foreach (DrareDorDeviceModel device in devices)
                                {
                                    Add(device, performingMajorChange);
                                }
                            }
                        }
                    }
                }

                return;
            }

            foreach (DrareDorDeviceModel device in devices)
            {
                Add(device, performingMajorChange);
            }
        }

        /// <summary>
        /// Merges one device into the master lists and reports whether it counted as ADD or UPDATE.
        /// For a new device, toolboxStateChanged stays true and stateChanged stays false. For a
        /// known device, both flags are worked out by comparing the incoming copy with the stored
        /// one.
        /// </summary>
        public ListOperations Add(DrareDorDeviceModel device, bool performingMajorChange = false)
        {
            bool stateChanged = false;
            bool toolboxStateChanged = true;
            // Verify.NotNull runs before KeySelector so that a null device fails here rather than
            // in the key lookup.
            Verify.NotNull(device, nameof(device));
            ListOperations op;

            string key = MasterList.KeySelector(device);
            // A hit means the incoming object is a fresh copy of a device already held; the stored
            // instance is kept and updated in place so that existing bindings still point at it.
            if (MasterList.TryGetValue(key, out DrareDorDeviceModel exisiting))
            {
                // The operation is still reported as ADD when the two copies differ in
                // LocallyDiscovered and also belong to different sites. For example, a locally
                // discovered device seen again from another site's listing is announced as an
                // addition, even though only the stored entry is updated.
                if (device.LocallyDiscovered != exisiting.LocallyDiscovered
                    && !device.SiteId.Equals(exisiting.SiteId))
                {
                    Log.Debug($"ML.LOCAL: {device.ID}, site: {device.SiteId} size: {MasterList.Count}");
                    op = ListOperations.ADD;
                }
                else
                {
                    Log.Debug($"ML.UPDATE: {device.ID}, site: {device.SiteId} size: {MasterList.Count}");
                    op = ListOperations.UPDATE;
                }

                // Both comparisons run before UpdateDeviceDetailsFrom, while the stored entry
                // still holds the old values; done after the update, they would compare the device
                // with itself.
                stateChanged = device.DeviceState != exisiting.DeviceState;
                bool deviceInfoStale = IsDeviceInfoStale(exisiting, device);
                // Only Bwma and Elite devices, and Encoders pending camera setup, can flag a
                // toolbox change, and only when IsDeviceInfoStale found a difference. An ordinary
                // camera whose name changed gives false.
                toolboxStateChanged = (device.DeviceType == DeviceType.Bwma ||
                                       device.DeviceType == DeviceType.Elite ||
                                       (device.DeviceType == DeviceType.Encoder &&
                                        device.InitializationStatusReason == DeviceInitializationStatusReason.PendingCameraSetup))
                                       && deviceInfoStale;

                // The child keys are captured before the update so that the removal diff further
                // down compares what was held before this call against what the incoming device
                // now reports.
                var originalDataSourceKeys = exisiting.DataSources?.Select(x => GetKey(x)).ToList();
                var originalAlarmInputKeys = exisiting.AlarmInputs?.Select(x => GetAlarmOrRelayKey(x)).ToList();
                var originalRelayOutputKeys = exisiting.RelayOutputs?.Select(x => GetAlarmOrRelayKey(x)).ToList();
                var originalAccessPointKeys = exisiting.AccessPoints?.Select(x => GetAccessPointKey(x)).ToList();

                exisiting.UpdateDeviceDetailsFrom(device);
                // Child lists are filled from the incoming device's collections: unknown children
                // are added as they are, and known ones are updated in place.
                AddDataSources(device);
                AddAlarmInputs(device);
                AddRelayOutputs(device);
                AddAccessPoints(device);

                // Children whose keys were on the old device but are not on the incoming one are
                // dropped. If the incoming device reports none at all, every old key of that kind
                // is removed.
                RemoveMissingDataSources(originalDataSourceKeys, device.DataSources?.Select(x => GetKey(x)).ToList());
                RemoveMissingAlarmInputs(originalAlarmInputKeys, device.AlarmInputs?.Select(x => GetAlarmOrRelayKey(x)).ToList());
                RemoveMissingRelayOutputs(originalRelayOutputKeys, device.RelayOutputs?.Select(x => GetAlarmOrRelayKey(x)).ToList());
                RemoveMissingAccessPoints(originalAccessPointKeys, device.AccessPoints.Select(x => GetAccessPointKey(x)).ToList());

                // The exisiting device shows all data sources enabled only when all of its
                // data sources are enabled. If any one of its data sources is disabled, all
                // data sources are shown to be disabled.
                exisiting.IsAllDataSourcesEnabled = device.DataSources?.Any(ds => !ds.Enabled) != true;
            }
            else
            {
                // New device: the incoming object itself becomes the master entry, and its
                // children are inserted afterwards.
                MasterList.Add(device);
                Log.Debug($"ML.add: {device.ID}, site: {device.SiteId} size: {MasterList.Count}");

                AddDataSources(device);
                AddAlarmInputs(device);
                AddRelayOutputs(device);
                AddAccessPoints(device);

                // A device with a null or empty DataSources list counts as all enabled, since Any
                // then yields null or false, which is not true. With one enabled and one disabled
                // source, the flag is false.
                device.IsAllDataSourcesEnabled = device.DataSources?.Any(ds => !ds.Enabled) != true;
                op = ListOperations.ADD;
            }

            // The icon is recomputed on the incoming object, whichever branch ran.
            UpdateDeviceIconName(device);

            // During a major change no per-device message is sent; listeners are expected to pick
            // up the batch from the lists themselves.
            if (!performingMajorChange)
            {
                Messenger.Default.Send(new DeviceListMessage(device, op, stateChanged, toolboxStateChanged));
            }
            return op;
        }

        /// <summary>
        /// Reports a change in any field that the toolbox flag cares about. It compares the stored
        /// copy with the incoming one, so it must be called before the stored copy is overwritten.
        /// </summary>
        private bool IsDeviceInfoStale(DrareDorDeviceModel exisiting, DrareDorDeviceModel current)
        {
            return
               (current.DeviceState != exisiting.DeviceState
               || !string.Equals(current.DisplayName, exisiting.DisplayName)
               || current.Authorized != exisiting.Authorized
               || current.SWVersion != exisiting.SWVersion
               || current.DataSources?.Count != exisiting.DataSources?.Count
               || current.IsAllDataSourcesEnabled != exisiting.IsAllDataSourcesEnabled
               || HaveDeviceIosChanged(exisiting, current)
               || HaveAccessPointsChanged(exisiting, current)
               || current.IsDeviceInitialized != exisiting.IsDeviceInitialized);
        }

        /// <summary>
        /// Removes the device's data sources from the master list by key. A missing device or
        /// collection, or an entry already gone, is skipped.
        /// </summary>
        private void RemoveDataSources(DrareDorDeviceModel device)
        {
            if (device?.DataSources == null)
            {
                return;
            }

            foreach (DrareDorDataSourceModel ds in device.DataSources)
            {
                string key = DataSourcesMasterList.KeySelector(ds);
                if (DataSourcesMasterList.TryGetValue(key, out DrareDorDataSourceModel existing))
                {
                    DataSourcesMasterList.Remove(existing);
                }
            }
        }

        /// <summary>
        /// Removes by SourceID each alarm input of the device that is still present in
        /// DeviceIOsMasterList.
        /// </summary>
        private void RemoveAlarmInputs(DrareDorDeviceModel device)
        {
            if (device?.AlarmInputs == null)
            {
                return;
            }

            foreach (DrareDorAlarmInputModel alarm in device.AlarmInputs)
            {
                string key = DeviceIOsMasterList.KeySelector(alarm);
                if (DeviceIOsMasterList.TryGetValue(key, out ISourceTag existing))
                {
                    DeviceIOsMasterList.Remove(existing);
                }
            }
        }

        /// <summary>
        /// Same as RemoveAlarmInputs, but for relay outputs, which share the same master list.
        /// </summary>
        private void RemoveRelayOutputs(DrareDorDeviceModel device)
        {
            if (device?.RelayOutputs == null)
            {
                return;
            }

            foreach (DrareDorRelayOutputModel relay in device.RelayOutputs)
            {
                string key = DeviceIOsMasterList.KeySelector(relay);
                if (DeviceIOsMasterList.TryGetValue(key, out ISourceTag existing))
                {
                    DeviceIOsMasterList.Remove(existing);
                }
            }
        }

        /// <summary>
        /// Removes by ID each access point of the device that is still present in
        /// AccessPointMasterList.
        /// </summary>
        private void RemoveAccessPoints(DrareDorDeviceModel device)
        {
            if (device?.AccessPoints == null)
            {
                return;
            }

            foreach (DrareDorAccessPointModel ap in device.AccessPoints)
            {
                string key = AccessPointMasterList.KeySelector(ap);
                if (AccessPointMasterList.TryGetValue(key, out DrareDorAccessPointModel existing))
                {
                    AccessPointMasterList.Remove(existing);
                }
            }
        }

        /// <summary>
        /// Does nothing when there were no old keys. For example, old [a, b, c] against new [b]
        /// removes a and c, and new null or empty removes all three.
        /// </summary>
        private void RemoveMissingDataSources(IList<string> oldDataSourceKeys, IList<string> newDataSourceKeys)
        {
            if (!(oldDataSourceKeys?.Count > 0))
            {
                return;
            }

            var differenceKeys = newDataSourceKeys?.Count > 0
                ? oldDataSourceKeys.Except(newDataSourceKeys).ToList()
                : oldDataSourceKeys;

            // RemoveKey is given every difference key; the list decides what to do with keys it no
            // longer holds.
            foreach (string key in differenceKeys)
            {
                DataSourcesMasterList.RemoveKey(key);
            }
        }

        /// <summary>
        /// Same diff as RemoveMissingDataSources, applied to alarm-input keys in
        /// DeviceIOsMasterList.
        /// </summary>
        private void RemoveMissingAlarmInputs(IList<string> oldAlarmInputKeys, IList<string> newAlarmInputKeys)
        {
            if (!(oldAlarmInputKeys?.Count > 0))
            {
                return;
            }

            var differenceKeys = newAlarmInputKeys?.Count > 0
                ? oldAlarmInputKeys.Except(newAlarmInputKeys).ToList()
                : oldAlarmInputKeys;

            foreach (string key in differenceKeys)
            {
                DeviceIOsMasterList.RemoveKey(key);
            }
        }

        /// <summary>
        /// Same diff, applied to relay-output keys, which live in the same list as alarm inputs.
        /// </summary>
        private void RemoveMissingRelayOutputs(IList<string> oldRelayInputKeys, IList<string> newRelayInputKeys)
        {
            if (!(oldRelayInputKeys?.Count > 0))
            {
                return;
            }

            var differenceKeys = newRelayInputKeys?.Count > 0
                ? oldRelayInputKeys.Except(newRelayInputKeys).ToList()
                : oldRelayInputKeys;

            foreach (string key in differenceKeys)
            {
                DeviceIOsMasterList.RemoveKey(key);
            }
        }

        /// <summary>
        /// Same diff for access points, with a null new list treated as empty so that Except can
        /// run. Old [x, y] against null removes both x and y.
        /// </summary>
        private void RemoveMissingAccessPoints(IList<string> existingAccessPointKeys, IList<string> newAccessPointKeys)
        {
            if (existingAccessPointKeys == null || existingAccessPointKeys.Count == 0)
            {
                return;
            }

            if (newAccessPointKeys == null)
            {
                newAccessPointKeys = new List<string>();
            }

            List<string> accessPointKeysToRemove = existingAccessPointKeys.Except(newAccessPointKeys).ToList();
            foreach (string accessPointKey in accessPointKeysToRemove)
            {
                AccessPointMasterList.RemoveKey(accessPointKey);
            }
        }

        /// <summary>
        /// Adds or updates each data source of the device. AddDataSource recomputes the device icon
        /// after every single source.
        /// </summary>
        private void AddDataSources(DrareDorDeviceModel device)
        {
            if (device?.DataSources == null)
            {
                return;
            }

            foreach (DrareDorDataSourceModel ds in device.DataSources)
            {
                this.AddDataSource(device, ds);
            }
        }

        /// <summary>
        /// Adds or updates each alarm input in DeviceIOsMasterList.
        /// </summary>
        private void AddAlarmInputs(DrareDorDeviceModel device)
        {
            if (device?.AlarmInputs == null)
            {
                return;
            }

            foreach (DrareDorAlarmInputModel alarm in device.AlarmInputs)
            {
                this.AddAlarmInput(alarm);
            }
        }

        /// <summary>
        /// Adds or updates each relay output in DeviceIOsMasterList.
        /// </summary>
        private void AddRelayOutputs(DrareDorDeviceModel device)
        {
            if (device?.RelayOutputs == null)
            {
                return;
            }

            foreach (DrareDorRelayOutputModel relay in device.RelayOutputs)
            {
                this.AddRelayOutput(relay);
            }
        }

        /// <summary>
        /// Adds or updates each access point in AccessPointMasterList.
        /// </summary>
        private void AddAccessPoints(DrareDorDeviceModel device)
        {
            if (device?.AccessPoints == null)
            {
                return;
            }

            foreach (DrareDorAccessPointModel accessPoint in device.AccessPoints)
            {
                AddAccessPoint(accessPoint);
            }
        }

        /// <summary>
        /// Updates the stored data source in place, passing the owning device along, or inserts the
        /// given instance when the key is new.
        /// </summary>
        private ListOperations AddDataSource(DrareDorDeviceModel device, DrareDorDataSourceModel dataSource)
        {
            Verify.NotNull(device, nameof(device));
            Verify.NotNull(dataSource, nameof(dataSource));
            ListOperations op;

            string key = GetKey(dataSource);
            if (DataSourcesMasterList.TryGetValue(key, out DrareDorDataSourceModel exisiting))
            {
                exisiting.UpdateDataSourceDetailsFrom(dataSource, device);
                op = ListOperations.UPDATE;
            }
            else
            {
                DataSourcesMasterList.Add(dataSource);
                op = ListOperations.ADD;
            }

            // The icon is refreshed here as well, so a device with n data sources has its icon
            // converted n times during AddDataSources, plus once more in Add.
            UpdateDeviceIconName(device);

            return op;
        }

        private ListOperations AddAlarmInput(DrareDorAlarmInputModel alarmInput)
        {
            ListOperations op;
            // The lookup uses the model's Id. When the stored entry under that key is not an
            // alarm-input model, the cast yields null, nothing is updated, and UPDATE is still
            // returned.
            if (DeviceIOsMasterList.TryGetValue(alarmInput.Id, out ISourceTag existing))
            {
                (existing as DrareDorAlarmInputModel)?.UpdateAlarmInputDetailsFrom(alarmInput);
                op = ListOperations.UPDATE;
            }
            else
            {
                DeviceIOsMasterList.Add(alarmInput);
                op = ListOperations.ADD;
            }

            return op;
        }

        private ListOperations AddRelayOutput(DrareDorRelayOutputModel relayOutput)
        {
            ListOperations op;
            // Same pattern as AddAlarmInput. An entry of another kind under the same Id is left
            // untouched, but UPDATE is still returned.
            if (DeviceIOsMasterList.TryGetValue(relayOutput.Id, out ISourceTag existing))
            {
                (existing as DrareDorRelayOutputModel)?.UpdateRelayOutputDetailsFrom(relayOutput);
                op = ListOperations.UPDATE;
            }
            else
            {
                DeviceIOsMasterList.Add(relayOutput);
                op = ListOperations.ADD;
            }

            return op;
        }

        private ListOperations AddAccessPoint(DrareDorAccessPointModel accessPoint)
        {
            ListOperations op;
            // An existing access point is updated in place through UpdateFrom; otherwise the given
            // instance is inserted.
            if (AccessPointMasterList.TryGetValue(accessPoint.ID, out DrareDorAccessPointModel existingAccessPoint))
            {
                existingAccessPoint.UpdateFrom(accessPoint);
                op = ListOperations.UPDATE;
            }
            else
            {
                AccessPointMasterList.Add(accessPoint);
                op = ListOperations.ADD;
            }

            return op;
        }

        /// <summary>
        /// Clears current devices list.
        /// </summary>
        public void Clear()
        {
            // Cancelling first stops an ongoing Refresh from adding more pages into the lists that
            // are about to be cleared. Cancel(true) lets the first exception thrown by a
            // registered callback propagate out of Clear immediately.
            if (_currentRefreshCancellation != null)
            {
                _currentRefreshCancellation.Cancel(true);
                _currentRefreshCancellation = null;
            }

            // Only the lists are emptied. No DeviceListMessage is sent here, unlike in Remove.
            MasterList.Clear();
            DataSourcesMasterList.Clear();
            DeviceIOsMasterList.Clear();
            AccessPointMasterList.Clear();
        }

        /// <summary>
        /// A null argument returns null; otherwise the lookup uses the same ID key as MasterList.
        /// </summary>
        public DrareDorDeviceModel FindDevice(DrareDorDeviceModel deviceToBeFind)
        {
            var key = deviceToBeFind == null ? string.Empty : GetDeviceKey(deviceToBeFind);
            return deviceToBeFind != null && MasterList.ContainsKey(key) ? MasterList[key] : null;
        }

        /// <summary>
        /// Looks the ID up directly as a MasterList key and returns null when it is absent.
        /// </summary>
        public DrareDorDeviceModel FindDevice(string deviceId)
        {
            return MasterList.ContainsKey(deviceId) ? MasterList[deviceId] : null;
        }


        /// <summary>
        /// Refreshes the devices.
        /// </summary>
        /// <param name="clientService">Service client used to refresh the devices.</param>
        /// <param name="cancellationToken">Cancellation token source.</param>
        /// <param name="siteId"></param>
        /// <param name="deviceType"></param>
        /// <param name="pageCallback"> Used to record the received device list. </param>
        /// <param name="performingMajorChange"> Indicates whether major change is performed before refresh.</param>
        /// <returns>Task to wait on.</returns>
        public async Task Refresh(IClientService clientService, CancellationTokenSource cancellationToken, string siteId, DeviceType? deviceType, Action<IList<DrareDorDeviceModel>> pageCallback,  bool performingMajorChange = false)
        {
            // An empty MasterList forces major-change mode, so the first load batches its
            // notifications instead of sending one message per device.
            if (!performingMajorChange)
            {
                performingMajorChange = this.MasterList.Count == 0;
            }

            try
            {
                this.IsRefreshing = true;
                // The token source is stored so that Clear can cancel this refresh while pages are
                // still arriving.
                _currentRefreshCancellation = cancellationToken;

                int totalDevicesReceived = 0;

                Log.Debug("Calling GetAllDevices for siteId = " + siteId);

                // The page callback merges each page right away, then hands it to pageCallback and
                // adds its size to the running total. With paging enabled, the list is filled
                // incrementally through this callback.
                IList<DrareDorDeviceModel> list = await clientService.GetAllDevices(
                    siteId,
                    deviceType,
                    cancellationToken.Token,
                    page =>
                    {
                        this.Add(page, performingMajorChange, cancellationToken.Token);
                        pageCallback?.Invoke(page);
                        totalDevicesReceived += page.Count;
                    });

                Log.Debug($"Refresh totalDevicesReceived: {totalDevicesReceived}");
                // Without paging, no pages are expected to arrive through the callback, and the
                // returned list is merged here in one go, without the cancellation checks.
                if (!clientService.IsPagingEnabled)
                {
                    this.Add(list, performingMajorChange);
                }
            }
            catch (Exception e)
            {
                // Every failure, including the OperationCanceledException raised by
                // ThrowIfCancellationRequested, is logged and swallowed, so callers see the task
                // complete normally.
                Log.DebugException("Exception occurred while Refreshing the device list.", e);
            }
            finally
            {
                // After a cancellation, IsRefreshing and the stored token source are left
                // untouched here. When no cancellation was requested, both are reset.
                if (cancellationToken?.IsCancellationRequested == false)
                {
                    this.IsRefreshing = false;
                    _currentRefreshCancellation = null;
                }
            }
        }

        /// <summary>
        /// Removes the stored device, then its children, using the stored copy's collections rather
        /// than the argument's. A device that is not present is ignored silently.
        /// </summary>
        public void Remove(DrareDorDeviceModel device)
        {
            string key = MasterList.KeySelector(device);
            if (MasterList.TryGetValue(key, out DrareDorDeviceModel existing))
            {
                MasterList.Remove(existing);
                RemoveDataSources(existing);
                RemoveAlarmInputs(existing);
                RemoveRelayOutputs(existing);
                RemoveAccessPoints(existing);

                // The removal is always announced, with stateChanged false and toolboxStateChanged
                // true, even during a larger batch.
                Messenger.Default.Send(new DeviceListMessage(existing, ListOperations.REMOVE, false, true));
            }
        }

        /// <summary>
        /// A null device maps to the empty string, which is then used as a key.
        /// </summary>
        private static string GetDeviceKey(DrareDorDeviceModel device)
        {
            return device == null ? string.Empty : device.ID;
        }


        /// <summary>
        /// Prepare the request to discover the devices.
        /// </summary>
        /// <param name="clientService">Service client that would be used to discover devices.</param>
        /// <param name="advancedMode">Indicates whether discovery is selected in advanced mode.</param>
        /// <returns>Returns the discovery request.</returns>
        public async Task<DeviceDiscoveryRequest> CreateDeviceDiscoveryRequest(IClientService clientService, bool advancedMode, string siteID)
        {
            // EnsureDiscovering is awaited only when the previous request still reports discovery
            // in progress. A true result makes this method return null, so callers must handle a
            // null request.
            if (this.DeviceDiscoveryRequest?.IsDiscoveringDevices == true
                && await this.DeviceDiscoveryRequest.EnsureDiscovering())
            {
                Log.Info($"Ignoring the discovery request because discovery is currently in progress.");
                return null;
            }

            // A new request replaces the previous one, receiving this manager along with the
            // lazily resolved window manager and remote discovery service.
            var request = new
                DeviceDiscoveryRequest(this, clientService, _globalWindowManagerProvider.Value,
                _siteManager, _remoteDiscoveryServiceProvider.Value, advancedMode, siteID);
            this.DeviceDiscoveryRequest = request;
            return request;
        }

        /// <summary>
        /// Prepare a request to add generic devices.
        /// </summary>
        /// <param name="clientService">Service client to add generic device.</param>
        /// <returns>Returns the request to add a generic device.</returns>
        public AddGenericDevicesRequest CreateAddGenericDeviceRequest(IClientService clientService, string siteID)
        {
            // The siteID argument is not passed on to the request.
            return new AddGenericDevicesRequest(this, clientService, _globalWindowManagerProvider.Value);
        }

        /// <summary>
        /// Renames the device in place, looked up by the config item's ID. An unknown ID is
        /// ignored.
        /// </summary>
        public void DeviceNameChanged(ICanConfig configItem, string newName)
        {
            var device = this.FindDevice(configItem.ID);
            if (device != null)
            {
                device.Name = newName;
            }
        }

        public void DataSourceNameChanged(ICanConfig configItem, string newName)
        {
            this.DataSourceNameChanged(configItem.ParentDeviceID, configItem.ID, newName);
        }

        /// <summary>
        /// Looks first for the device ID concatenated with the data-source ID, then for the plain
        /// data-source ID, which is the key GetKey produces. For example, device "D1" and source
        /// "S2" try "D1S2" first and then "S2".
        /// </summary>
        public void DataSourceNameChanged(string deviceID, string dataSourceID, string newName)
        {
            string key = deviceID + dataSourceID;
            if (this.DataSourcesMasterList.ContainsKey(key))
            {
                this.DataSourcesMasterList[key].Name = newName;
            }
            else
            {
                if (this.DataSourcesMasterList.ContainsKey(dataSourceID))
                {
                    this.DataSourcesMasterList[dataSourceID].Name = newName;
                }
            }
        }

        /// <summary>
        /// Looks the source up with the same two keys as DataSourceNameChanged. Only when one is
        /// found does it set the master entry, the matching source on the device, and then the
        /// device's aggregate flag.
        /// </summary>
        public void DataSourceStatusChanged(string deviceID, string dataSourceID, bool enabled)
        {
            string key = deviceID + dataSourceID;
            DrareDorDataSourceModel dataSource = null;
            if (this.DataSourcesMasterList.ContainsKey(key))
            {
                dataSource = this.DataSourcesMasterList[key];
            }
            else
            {
                if (this.DataSourcesMasterList.ContainsKey(dataSourceID))
                {
                    dataSource = this.DataSourcesMasterList[dataSourceID];
                }
            }

            // When neither key matches, the method returns before touching the device, so the
            // device's own copy and its IsAllDataSourcesEnabled flag stay unchanged.
            if (dataSource == null)
            {
                Log.Info("Could not find data source (" + dataSourceID +") in the DataSources master list");
                return;
            }
            else
            {
                dataSource.Enabled = enabled;
            }

            DrareDorDeviceModel device = FindDevice(deviceID);
            if (device != null)
            {
                // The device may hold a separate object for the same source, so its copy is
                // matched by DataSourceID and updated too.
                var deviceDs = device.DataSources.FirstOrDefault(ds => string.Equals(ds.DataSourceID, dataSourceID));
                if (deviceDs != null)
                {
                    deviceDs.Enabled = enabled;
                }

                // The aggregate flag is recomputed over the device's own sources. Re-enabling the
                // only disabled one of three sources makes it true.
                device.IsAllDataSourcesEnabled = device.DataSources?.Any(ds => !ds.Enabled) != true;
            }
        }

        /// <summary>
        /// Returns a snapshot list, so later changes to MasterList do not affect it.
        /// </summary>
        public IList<DrareDorDeviceModel> FindDevices(Func<DrareDorDeviceModel, bool> predicate)
        {
            return this.MasterList.Where(predicate).ToList();
        }

        /// <summary>
        /// Both sides are ordered by Id before the comparison with DeviceIoComparer, so a different
        /// order alone does not count as a change. Distinct is applied only to the incoming lists.
        /// </summary>
        private bool HaveDeviceIosChanged(DrareDorDeviceModel original, DrareDorDeviceModel now)
        {
            DeviceIoComparer comparer = new DeviceIoComparer();
            bool haveAlarmsChanged =
                 !now.AlarmInputs.Distinct().OrderBy(alarm => alarm.Id).SequenceEqual<IDeviceIo>(original.AlarmInputs.OrderBy(alarm => alarm.Id), comparer);

            bool haveRelaysChanged =
                !now.RelayOutputs.Distinct().OrderBy(relay => relay.Id).SequenceEqual<IDeviceIo>(original.RelayOutputs.OrderBy(relay => relay.Id), comparer);

            return haveAlarmsChanged || haveRelaysChanged;
        }

        /// <summary>
        /// Access points are ordered by ID and then compared with the model's default equality.
        /// </summary>
        private bool HaveAccessPointsChanged(DrareDorDeviceModel original, DrareDorDeviceModel now)
        {
            return !now.AccessPoints.OrderBy(accessPoint => accessPoint.ID).SequenceEqual(original.AccessPoints.OrderBy(accessPoint => accessPoint.ID));
        }

        /// <summary>
        /// Builds the value array that DrareDorCameraStatusToImageSourceConverter expects, passing
        /// the device as the converter parameter. The converter's return value is not used.
        /// </summary>
        public void UpdateDeviceIconName(DrareDorDeviceModel device)
        {
            // Call Icon Name Conversion
            var converter = new DrareDorCameraStatusToImageSourceConverter();
            // SelectedSite is dereferenced here, so a site must be selected whenever a device is
            // added or its icon refreshed.
            var values = new object[]
            {
                device.DeviceState, device.DeviceType, null, false, false, true,
                device.IsIdInconsistent, _siteManager.IsVxSystemSelected, device.SiteId, _siteManager.SelectedSite.SystemId,
                device.DeviceSiteState, device.ToolboxStatuses, device.Statuses, device.IsDeviceUnsupported, device.IsDeviceTruelyUnknown
            }; // 2nd element is Device Type
            converter.Convert(values, typeof(System.Drawing.Image), device, System.Globalization.CultureInfo.CurrentCulture);

            // The spinner is set after the converter call, so an initializing device always ends
            // with the progress icon, whatever the converter did.
            if (device.IsInitializing)
            {
                device.IconName = "DeviceProgressSpinner";
            }
        }

        #endregion
    }
}
