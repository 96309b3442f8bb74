/*
 * Read-only view of a configurable device. It exposes identity, display name, model, web address,
 * user name, site and parent device values. It also gives the device's data sources and their info
 * statuses, its licenses keyed by string, and flags for whether the device is commissioned or
 * being deleted.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    public interface ICanConfig
    {
        string ID { get; }

        /// <summary>
        ///For device snapshot to show on Component card if device contains same snapshot
        /// </summary>
        string IDForSnapshot { get; }

        string DisplayName { get; }
        
        IList<DrareDorDataSourceModel> DataSources { get; }

        IEnumerable<DataSourceInfoStatusModel> InfoStatuses { get; }

        string UserName { get; }

        string Model { get; }

        string WebUrl { get; }

        string ParentDeviceID { get; }

        string SiteId { get; }

        bool Commissioned { get; }

        IDictionary<string, DeviceLicenseModel> Licenses { get; }

        bool Deleting { get; }
    }
}
