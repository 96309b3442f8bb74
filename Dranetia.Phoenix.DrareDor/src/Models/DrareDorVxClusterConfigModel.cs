/*
 * Presents a cluster configuration's export path settings through INetworkPathInfo and can copy
 * itself for editing. NetworkPath and NetworkUserName read and write ExportPath and
 * ExportPathUserName and raise change notifications under their own names. Clone builds a new
 * model carrying the listed settings and this object's nodes.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorVxClusterConfigModel : VxClusterConfigModel, INetworkPathInfo , ICloneable
    {
        public string NetworkPath
        {
            get => ExportPath;
            set
            {
                ExportPath = value;
                NotifyPropertyChanged(nameof(NetworkPath));
            }
        }

        public string NetworkUserName
        {
            get => ExportPathUserName;
            set
            {
                ExportPathUserName = value;
                NotifyPropertyChanged(nameof(NetworkUserName));
            }
        }

        /// <summary>
        /// True for any non-empty ExportPathPassword, so an empty string counts as no password.
        /// </summary>
        public bool IsNetworkPasswordExists => !string.IsNullOrEmpty(ExportPathPassword);

        public Func<NetworkStorageInfoModel, Task<bool>> TestPathConnectionCallback { get; set; }

        public bool IsAvailabilityModeSupported { get; set; }

        /// <summary>
        /// Copies each listed setting. TestPathConnectionCallback is not copied and stays null on
        /// the clone, as does anything not named in the initializer.
        /// </summary>
        public object Clone()
        {
            var cloneObject = new DrareDorVxClusterConfigModel()
            {
                AvailabilityMode = AvailabilityMode,
                ExportLocalPath = ExportLocalPath,
                ExportNetworkPath = ExportNetworkPath,
                NetworkPath = NetworkPath,
                ExportPathPassword = ExportPathPassword,
                NetworkUserName = NetworkUserName,
                IsAvailabilityModeSupported = IsAvailabilityModeSupported,
                IsExportLocalPathEnabled = IsExportLocalPathEnabled,
                IsExportNetworkPathEnabled = IsExportNetworkPathEnabled,
                IsExportPathConfigurable = IsExportPathConfigurable,
                IsExportPathEnabled = IsExportPathEnabled,
                IsExternalTimeServerEnabled = IsExternalTimeServerEnabled,
                IsTranscastMethodConfigurable = IsTranscastMethodConfigurable,
                Status = Status,
                VxCoreVIP = VxCoreVIP,
                VxMediaGatewayVIP = VxMediaGatewayVIP,
                MgTranscast = MgTranscast,
                EnableVxsStreamProxy = EnableVxsStreamProxy,
                NodeLicenseLimit = NodeLicenseLimit
            };
            
            // Any nodes the new object already holds are removed first, then it is filled with the
            // same node elements this object holds.
            cloneObject.Nodes.Clear();
            cloneObject.Nodes.AddRange(Nodes);

            return cloneObject;
        }
    }
}
