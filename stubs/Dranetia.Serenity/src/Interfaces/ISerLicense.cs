// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Utils;

    public interface ISerLicense
    {
        Task<SerenityResponse> ActivateLicenseAsync(object count, object activationId);

        Task<SerenityResponse> AutoActivateLicenseAsync(object count, object activationId, object licenseServer);

        bool CanSetCompanyName { get; }

        Task<SerenityResponse> CommissionDevicesAsync(IList<string> idList);

        string Company_Name { get; }

        Task<SerenityResponse> DecommissionDevicesAsync(IList<string> idList);

        List<ISerFeature> Features { get; }

        bool HasDecommissionPermission();

        ISerLicenseSup LicenseSup { get; }

        Task<bool> SetCompanyName(string companyName);

        SystemType System_Type { get; }

        Task<SerenityResponse> UploadLicenseFile(string fileName);
    }
}
