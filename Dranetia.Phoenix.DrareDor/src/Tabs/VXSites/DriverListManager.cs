using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Diagnostics;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ListOperations = Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.ListOperations;
using PhoenixCommon = Dranetia.Phoenix.Common;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class DriverListManager : IDriverListManager
    {
        /// <summary>
        /// Only the name "Virtual Device" is excluded. The result is a lazy query over MasterList,
        /// so it reflects later changes to that list.
        /// </summary>
        public IEnumerable<DriverSettingsModel> DriversSelectableByUser => MasterList.Where(drv => drv.Name != "Virtual Device");//Excluding the Virtual Driver

        /// <summary>
        /// MasterList and AvailableDriversList are keyed by driver Type, not Name, so two drivers
        /// with the same Type share one slot.
        /// </summary>
        public ObservableKeyedList<string, DriverSettingsModel> MasterList { get; } =
            new ObservableKeyedList<string, DriverSettingsModel>(driver => GetDriverKey(driver));

        public ObservableKeyedList<string, DrareDorDataStorageModel> RecordersList { get; } =
            new ObservableKeyedList<string, DrareDorDataStorageModel>(recorder => recorder.ID);

        public ObservableKeyedList<string, DriverSettingsModel> AvailableDriversList { get; } =
            new ObservableKeyedList<string, DriverSettingsModel>(driver => GetDriverKey(driver));

        private readonly IGrpcClientService _grpcClient;
        private readonly ISerenityClientService _serenityClient;

        public DriverListManager(IGrpcClientService grpcClient, ISerenityClientService serenityClient)
        {
            _grpcClient = grpcClient;
            _serenityClient = serenityClient;
        }

        /// <summary>
        /// Works as an upsert that keeps position. For example, if the key sits at index 2, the new
        /// settings are inserted at index 2 and UPDATE is returned; otherwise they are appended and
        /// ADD is returned.
        /// </summary>
        private ListOperations Add(DriverSettingsModel driverSettings)
        {
            Verify.NotNull(driverSettings, nameof(driverSettings));
            var key = MasterList.KeySelector(driverSettings);
            if (MasterList.TryGetValue(key, out var previousDriverSettings))
            {
                var index = MasterList.IndexOf(previousDriverSettings);
                MasterList.Remove(previousDriverSettings);
                MasterList.Insert(index, driverSettings);
                return ListOperations.UPDATE;
            }

            MasterList.Add(driverSettings);
            return ListOperations.ADD;
        }

        /// <summary>
        /// This is the same in-place upsert as the driver overload, keyed by recorder ID.
        /// </summary>
        private ListOperations Add(DrareDorDataStorageModel dataStorageModel)
        {
            Verify.NotNull(dataStorageModel, nameof(dataStorageModel));
            var key = RecordersList.KeySelector(dataStorageModel);
            if (RecordersList.TryGetValue(key, out var previousDataStorageModel))
            {
                var index = RecordersList.IndexOf(previousDataStorageModel);
                RecordersList.Remove(previousDataStorageModel);
                RecordersList.Insert(index, dataStorageModel);
                return ListOperations.UPDATE;
            }

            RecordersList.Add(dataStorageModel);
            return ListOperations.ADD;
        }

        private void Remove(DriverSettingsModel driverSettings)
        {
            var key = MasterList.KeySelector(driverSettings);
            if (MasterList.TryGetValue(key, out var value))
            {
                MasterList.Remove(value);
            }
        }

        /// <summary>
        /// Fetches the recorder only on a cache miss. A recorder that is already cached is returned
        /// without contacting the Serenity client.
        /// </summary>
        public async Task<DrareDorDataStorageModel> GetRecorder(string recorderId)
        {
            DrareDorDataStorageModel recorder;
            if (RecordersList.ContainsKey(recorderId))
            {
                recorder = RecordersList.Find(recorderId);
            }
            else
            {
                await LoadRecorderById(recorderId);
                recorder = RecordersList.Find(recorderId);
            }
            return recorder;
        }

        /// <summary>
        /// The three named drivers come first, in the array's order, and every other driver follows
        /// sorted by Name. If Load runs again, existing Types keep their positions because Add
        /// replaces them in place.
        /// </summary>
        public async Task Load()
        {
            var drivers = await _grpcClient.GetDeviceDrivers();
            string[] preeminentDrivers = new string[]
            {
                "Dranetia",
                "ONVIF",
                "Dranetia Optera"
            };

            foreach (var preeminentDriverName in preeminentDrivers)
            {
                DriverSettingsModel preeminentDriver = drivers.FirstOrDefault(driver => driver.Name.Equals(preeminentDriverName));
                if (preeminentDriver != null)
                {
                    Add(preeminentDriver);
                    // Removing each named driver from the fetched list keeps it from being added a
                    // second time by the sorted pass below.
                    drivers.Remove(preeminentDriver);
                }
            }
            drivers.OrderBy(driver => driver.Name)
                .ForEach(driver => Add(driver));
        }

        /// <summary>
        /// A null result leaves every list unchanged.
        /// </summary>
        private async Task LoadRecorderById(string recorderId)
        {
            DrareDorDataStorageModel recorder = await _serenityClient.GetDataStorageById(recorderId);
            if (recorder != null)
            {
                Add(recorder);
                recorder.Drivers.ForEach(driver =>
                {
                    // The key check runs for each driver as it is handled, so the first driver
                    // seen for a Type wins, even among this recorder's own drivers. Drivers with a
                    // null Type are skipped.
                    if (driver.Type != null && !AvailableDriversList.ContainsKey(driver.Type))
                    {
                        AvailableDriversList.Add(driver);
                    }
                });
            }
            return;
        }

        /// <summary>
        /// A null driver maps to the empty-string key rather than throwing inside the list's key
        /// selector.
        /// </summary>
        private static string GetDriverKey(DriverSettingsModel driverSettings)
        {
            if(driverSettings == null)
            {
                return string.Empty;
            }
            return driverSettings.Type;
        }
    }
}
