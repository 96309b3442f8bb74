// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Resources.Custom;
    using Dranetia.Serenity.Resources.Requests;
    using Dranetia.Serenity.Utils;

    public interface ISerConfigServer
    {
        Task<object> GetCertificate(string password);

        object GetDefaultValue(string arg0, bool dEFAULT_REVERSE_DNS_LOOKUP);

        bool HasCertLink { get; }

        bool HasResetCertLink { get; }

        bool HasSetCertLink { get; }

        int HttpPort { get; }

        int HttpsPort { get; }

        Task<bool> InstallCertificate(SerNewCert arg0, System.Net.Http.MultipartFormDataContent arg1);

        object IsFieldSupported(string arg0);

        object IsWritableFieldReadOnly(string arg0);

        Task<bool> ResetCertificate();

        object ReverseDnsLookup { get; }

        int RtspPort { get; }

        Task<object> RestartServer();

        Task<bool> SaveAsync();
    }
}
