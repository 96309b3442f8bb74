// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerFeature
    {
        string ActivationId { get; }

        string Name { get; }

        DateTime? Expiration { get; }

        int Count { get; }

        string GetFeatureDescription();

        Task<Dranetia.Serenity.Utils.SerenityResponse> LinkDeviceToFeature(List<string> arg0);

        int? Used { get; }

        string Id { get; }

        bool Pending { get; }

        bool IsSupFeature();

        DateTime? Installation { get; }

        System.Threading.Tasks.Task<bool> DeleteAsync();

        System.Threading.Tasks.Task<Custom.ISerByteArray> GetManualLicenseRequestFileAsync(ISerLicense license);
    }
}
