// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerConfigServer
    {
        Task<Custom.ISerByteArray> GetCertificate(string password);

        T GetDefaultValue<T>(string fieldName, T defaultValue);

        bool HasCertLink { get; }

        bool HasResetCertLink { get; }

        bool HasSetCertLink { get; }

        int HttpPort { get; set; }

        int HttpsPort { get; set; }

        Task<bool> InstallCertificate(SerNewCert arg0, System.Net.Http.MultipartFormDataContent arg1);

        bool IsFieldSupported(string arg0);

        bool IsWritableFieldReadOnly(string arg0);

        Task<bool> ResetCertificate();

        bool? ReverseDnsLookup { get; set; }

        int RtspPort { get; set; }

        Task<Dranetia.Serenity.Utils.SerenityResponse> RestartServer();

        Task<bool> SaveAsync();
    }
}
