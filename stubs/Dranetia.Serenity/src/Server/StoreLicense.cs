// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the licence one system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// A system's licence: its type, its features and its Software Upgrade Plan, as the run or the test sets them.
    /// A new system is unlicensed, with no features and no plan. Activation and upload are refused (no licence
    /// server); devices are commissioned only on a licensed system.
    /// </summary>
    public class StoreLicense : ISerLicense
    {
        private static readonly ConditionalWeakTable<SerenityStore, StoreLicense> Licenses =
            new ConditionalWeakTable<SerenityStore, StoreLicense>();

        /// <summary>The licence of this system.</summary>
        public static StoreLicense Of(SerenityStore store)
        {
            var license = Licenses.GetValue(store, s => new StoreLicense { Store = s });
            foreach (var feature in license.Features.OfType<StoreFeature>())
            {
                feature.License = license;
            }

            return license;
        }

        internal SerenityStore Store { get; private set; }

        public SystemType System_Type { get; set; } = SystemType.Unlicensed;

        public List<ISerFeature> Features { get; } = new List<ISerFeature>();

        public ISerLicenseSup LicenseSup { get; set; }

        public string Company_Name { get; set; }

        /// <summary>A company name is set once, while the licence holds none.</summary>
        public bool CanSetCompanyName => string.IsNullOrWhiteSpace(Company_Name);

        public bool HasDecommissionPermission() => Store?.ActingUserHolds(PermissionId.ManageLicense) == true;

        public Task<bool> SetCompanyName(string companyName)
        {
            Company_Name = companyName;
            return Task.FromResult(true);
        }

        /// <summary>No licence server can be reached to validate an activation: refused, the licence stays as it is.</summary>
        public Task<SerenityResponse> ActivateLicenseAsync(object count, object activationId) => Refused(SerenityCode.InvalidLicense);

        public Task<SerenityResponse> AutoActivateLicenseAsync(object count, object activationId, object licenseServer) => Refused(SerenityCode.InvalidLicense);

        public Task<SerenityResponse> CommissionDevicesAsync(IList<string> idList) => Commission(idList, true);

        public Task<SerenityResponse> DecommissionDevicesAsync(IList<string> idList) => Commission(idList, false);

        /// <summary>A licence file can't be validated here either: refused.</summary>
        public Task<SerenityResponse> UploadLicenseFile(string fileName) => Refused(SerenityCode.ErrorLicenseInvalidLicense);

        private static Task<SerenityResponse> Refused(SerenityCode code) =>
            Task.FromResult(new SerenityResponse(false, "The license could not be validated.", new SerenityException(HttpStatusCode.BadRequest, code)));

        /// <summary>Commissions (or decommissions) the system's devices with these ids; refused while the system is unlicensed.</summary>
        private async Task<SerenityResponse> Commission(IList<string> idList, bool commissioned)
        {
            if (System_Type == SystemType.Unlicensed)
            {
                return (await Refused(SerenityCode.LicenseRequired));
            }

            var devices = Store.Devices().Where(d => idList.Contains(d.Id)).ToList();
            if (devices.Count != idList.Count)
            {
                return new SerenityResponse(false, "Device not found.", new SerenityException(HttpStatusCode.NotFound, SerenityCode.InvalidValue));
            }

            foreach (var device in devices)
            {
                Store.Change(() => device.Commissioned = commissioned);
                Store.Publish("admin/device_modified", device.Id, new Dictionary<string, object> { ["commissioned"] = commissioned });
            }

            return new SerenityResponse(true, null, null);
        }

        internal static NotSupportedException Unsupported([CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }

    /// <summary>A licensed feature: its activation, its name, how many it grants and until when.</summary>
    public class StoreFeature : ISerFeature
    {
        /// <summary>The licence that holds the feature (set when the system hands its licence out).</summary>
        internal StoreLicense License { get; set; }

        /// <summary>Takes the feature off its licence.</summary>
        public Task<bool> DeleteAsync()
        {
            var removed = License?.Features.Remove(this) == true;
            if (removed)
            {
                License.Store.Publish("admin/license_modified", License.Store.Id, null);
            }

            return Task.FromResult(removed);
        }

        /// <summary>The request to take to the licence portal for a manual activation: the system, the activation and its count, as text.</summary>
        public Task<Dranetia.Serenity.Interfaces.Custom.ISerByteArray> GetManualLicenseRequestFileAsync(ISerLicense license) =>
            Task.FromResult<Dranetia.Serenity.Interfaces.Custom.ISerByteArray>(new Dranetia.Serenity.Resources.Custom.SerByteArray
            {
                Bytes = System.Text.Encoding.UTF8.GetBytes($"system_id={(license as StoreLicense)?.Store.Id}\nactivation_id={ActivationId}\ncount={Count}\n"),
                ContentType = "text/plain",
            });

        public string Id { get; set; } = Guid.NewGuid().ToString();

        public string ActivationId { get; set; }

        public string Name { get; set; }

        public DateTime? Expiration { get; set; }

        public int Count { get; set; }

        public int? Used { get; set; }

        public DateTime? Installation { get; set; }

        public bool Pending { get; set; }

        /// <summary>A Software Upgrade Plan feature is one whose name holds "SUP".</summary>
        public bool IsSupFeature() => Name != null && Name.Contains("SUP");

        public string GetFeatureDescription() => Name;

        /// <summary>Licenses the system's devices with this feature, up to its count; refused on an unlicensed system.</summary>
        public Task<Dranetia.Serenity.Utils.SerenityResponse> LinkDeviceToFeature(List<string> arg0)
        {
            var store = License?.Store;
            if (store == null || License.System_Type == SystemType.Unlicensed)
            {
                return Task.FromResult(new SerenityResponse(false, "The system is not licensed.", new SerenityException(HttpStatusCode.Forbidden, SerenityCode.LicenseRequired)));
            }

            var devices = store.Devices().Where(d => arg0.Contains(d.Id)).ToList();
            var holders = store.Devices().Count(d => d.LicensedFeatures.Contains(Name) || devices.Contains(d));
            if (holders > Count)
            {
                return Task.FromResult(new SerenityResponse(false, "The feature's count is used up.", new SerenityException(HttpStatusCode.Conflict, SerenityCode.LicenseCountExceeded)));
            }

            foreach (var device in devices.Where(d => !d.LicensedFeatures.Contains(Name)))
            {
                store.Change(() => { device.LicensedFeatures.Add(Name); return true; });
                store.Publish("admin/device_modified", device.Id, new Dictionary<string, object> { ["licensed_features"] = device.LicensedFeatures.ToList() });
            }

            Used = holders;
            return Task.FromResult(new SerenityResponse(true, null, null));
        }
    }

    public class StoreLicenseSup : ISerLicenseSup
    {
        public DateTime? Expiration { get; set; }
    }
}
