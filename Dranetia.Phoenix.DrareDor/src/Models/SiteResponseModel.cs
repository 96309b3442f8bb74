/*
 * Holds what a site lookup returned: identity, server version and status, a set of permission
 * flags and a slot for a SerenityException. Each permission flag starts false, so a flag that is
 * never assigned reads as not permitted.
 */
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Serenity.Exceptions;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class SiteResponseModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ServerVersion { get; set; }
        /// <summary>
        /// Status has no initializer, so it holds the enum's zero value until it is set.
        /// </summary>
        public SiteStatus Status { get; set; }
        public bool HasUserPermission { get; set; } = false;
        public bool HasManageRolesPermission { get; set; } = false;
        public bool HasManageRulesPermission { get; set; } = false;
        public bool HasManageMonitorWallsPermission { get; set; } = false;
        public bool HasManageAnalyticSessionsPermission { get; set; } = false;
        public bool HasAddUserPermission { get; set; } = false;
        public bool HasAddRolePermission { get; set; } = false;
        public bool HasManageLicensePermission { get; set; } = false;
        public bool HasManageDevicePermission { get; set; } = false;
        public bool HasManageRecordingPermission { get; set; } = false;
        public bool HasEventsPermission { get; set; } = false;
        public bool HasClusterConfigPermission { get; set; } = false;
        public bool HasCompanyNameAssigned { get; set; } = false;
        public bool HasAccessPermission { get; set; } = false;
        public bool HasAdminPermission { get; set; } = false;
        public bool CanGetUser { get; set; } = false;
        /// <summary>
        /// Null unless assigned, so a null here only means no exception was stored on this
        /// response.
        /// </summary>
        public SerenityException SerException { get; set; }
        public bool HasCertificateConfigurationPermission { get; set; } = false;
        public bool HasCertificateResetPermission { get; set; } = false;
        public bool HasAggregationPermission { get; set; } = false;
        public bool HasManageMapsPermission { get; set; } = false;
        public bool HasVxElevatePermission { get; set; } = false;
    }
}
