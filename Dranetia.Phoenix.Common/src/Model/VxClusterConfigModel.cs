using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The cluster settings of a system: nodes, export path and virtual addresses.</summary>
    public class VxClusterConfigModel : SeObservableObject
    {
        private ClusterAvailabilityMode _availabilityMode;
        private string _exportPath;
        private string _exportLocalPath;
        private string _exportNetworkPath;
        private string _exportPathUserName;
        private string _exportPathPassword;
        private bool _isExportPathEnabled;
        private bool _isExportLocalPathEnabled;
        private bool _isExportNetworkPathEnabled;
        private bool _isExportPathConfigurable;
        private bool _isTranscastMethodConfigurable;
        private bool _isExternalTimeServerEnabled;
        private bool _enableVxsStreamProxy;
        private string _mgTranscast;
        private string _vxCoreVIP;
        private string _vxMediaGatewayVIP;
        private int? _nodeLicenseLimit;
        private Dranetia.Serenity.Interfaces.VxConfigStatus _status;

        public virtual ClusterAvailabilityMode AvailabilityMode
        {
            get => _availabilityMode;
            set => Set(ref _availabilityMode, value);
        }

        public virtual string ExportPath
        {
            get => _exportPath;
            set => Set(ref _exportPath, value);
        }

        public virtual string ExportLocalPath
        {
            get => _exportLocalPath;
            set => Set(ref _exportLocalPath, value);
        }

        public virtual string ExportNetworkPath
        {
            get => _exportNetworkPath;
            set => Set(ref _exportNetworkPath, value);
        }

        public virtual string ExportPathUserName
        {
            get => _exportPathUserName;
            set => Set(ref _exportPathUserName, value);
        }

        public virtual string ExportPathPassword
        {
            get => _exportPathPassword;
            set => Set(ref _exportPathPassword, value);
        }

        public virtual bool IsExportPathEnabled
        {
            get => _isExportPathEnabled;
            set => Set(ref _isExportPathEnabled, value);
        }

        public virtual bool IsExportLocalPathEnabled
        {
            get => _isExportLocalPathEnabled;
            set => Set(ref _isExportLocalPathEnabled, value);
        }

        public virtual bool IsExportNetworkPathEnabled
        {
            get => _isExportNetworkPathEnabled;
            set => Set(ref _isExportNetworkPathEnabled, value);
        }

        public virtual bool IsExportPathConfigurable
        {
            get => _isExportPathConfigurable;
            set => Set(ref _isExportPathConfigurable, value);
        }

        public virtual bool IsTranscastMethodConfigurable
        {
            get => _isTranscastMethodConfigurable;
            set => Set(ref _isTranscastMethodConfigurable, value);
        }

        public virtual bool IsExternalTimeServerEnabled
        {
            get => _isExternalTimeServerEnabled;
            set => Set(ref _isExternalTimeServerEnabled, value);
        }

        public virtual bool EnableVxsStreamProxy
        {
            get => _enableVxsStreamProxy;
            set => Set(ref _enableVxsStreamProxy, value);
        }

        public virtual string MgTranscast
        {
            get => _mgTranscast;
            set => Set(ref _mgTranscast, value);
        }

        public virtual string VxCoreVIP
        {
            get => _vxCoreVIP;
            set => Set(ref _vxCoreVIP, value);
        }

        public virtual string VxMediaGatewayVIP
        {
            get => _vxMediaGatewayVIP;
            set => Set(ref _vxMediaGatewayVIP, value);
        }

        public virtual int? NodeLicenseLimit
        {
            get => _nodeLicenseLimit;
            set => Set(ref _nodeLicenseLimit, value);
        }

        public virtual Dranetia.Serenity.Interfaces.VxConfigStatus Status
        {
            get => _status;
            set => Set(ref _status, value);
        }

        /// <summary>The member nodes of the cluster.</summary>
        public virtual List<VxNodeConfigModel> Nodes { get; } = new List<VxNodeConfigModel>();

        /// <summary>True while the server is still applying a new configuration.</summary>
        public virtual bool Pending { get; set; }

        /// <summary>Why the last configuration failed; null when it did not.</summary>
        public virtual string ErrorMessage { get; set; }
    }
}
