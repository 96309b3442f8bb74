// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerDevice that the
// in-memory server does not hold, beside those it answers (their comments say from what). Properties keep what is set;
// calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDevice
    {
        public bool Commissioned { get; set; }

        public DeviceInitializationStatusReason? DeviceInitializationStatusReason { get; set; }

        public System.DateTime Discovered { get; set; }

        public string DriverData { get; set; }

        public string DriverType { get; set; }

        public System.Collections.Generic.IList<ISerAccessPoint> EmbeddedAccessPoints { get; set; } = new List<ISerAccessPoint>();

        public System.Collections.Generic.IList<ISerAlarmInput> EmbeddedAlarmInputs { get; set; } = new List<ISerAlarmInput>();

        public ISerLicense EmbeddedLicense { get; set; }

        public System.Collections.Generic.IList<ISerRelayOutput> EmbeddedRelayOutputs { get; set; } = new List<ISerRelayOutput>();


        public bool HasConfigPermission => ActingUserHolds(PermissionId.ManageDevices);

        public bool HasDeletePermission => ActingUserHolds(PermissionId.Devices);

        public bool HasManageAnalyticSessionsPermission => ActingUserHolds(PermissionId.ManageDevices);

        public bool HasRebootPermission => ActingUserHolds(PermissionId.ManageDevices);

        public bool HasSoftwareUpdatePermission => ActingUserHolds(PermissionId.ManageFiles);

        public string Hostname { get; set; }

        public System.Collections.Generic.IList<string> LicensableFeatures { get; set; } = new List<string>();

        public System.Collections.Generic.IList<string> LicensedFeatures { get; set; } = new List<string>();

        public string MacAddress { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        public string Serial { get; set; }

        public string State { get; set; }

        public System.Collections.Generic.List<DeviceStatus> Status { get; set; } = new System.Collections.Generic.List<DeviceStatus>();

        public string Username { get; set; }

        public string Vendor { get; set; }

        public string Version { get; set; }

        public string WebAppUrl { get; set; }

        public bool Enabled { get; set; }

        public string Model { get; set; }

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
