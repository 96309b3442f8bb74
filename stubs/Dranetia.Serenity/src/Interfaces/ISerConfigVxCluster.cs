// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Utils;

    public interface ISerConfigVxCluster
    {
        Task<dynamic> AddNewNodes(IList<string> nodes, IList<string> vxdb);

        ClusterAvailabilityMode? AvailabilityMode { get; set; }

        bool EnableVxsStreamProxy { get; set; }

        string ExportPath { get; set; }

        bool? ExportPathEnabled { get; set; }

        string ExportPathPassword { get; set; }

        string ExportPathUsername { get; set; }

        Task<ISerConfigTime> GetConfigTimeAsync();

        Task<ISerConfigLdap> GetLdapConfigAsync();

        bool IsFieldSupported(string arg0);

        string MgTranscast { get; set; }

        int? NodeLicenseLimit { get; }

        List<ISerVxNode> Nodes { get; }

        Task<SerenityResponse> SaveConfigAsync();

        Task<dynamic> SetNewConfig(ClusterAvailabilityMode availabilityMode, IList<string> hosts, IList<string> vxDbNodes, string mgTranscast, string vxCoreVIP, string vxMediaGatewayVIP);

        VxConfigStatus Status { get; }

        Task<bool> ValidateNetworkStoragePath(string path, string username, string password);

        string VxCoreVIP { get; set; }

        string VxMediaGatewayVIP { get; set; }

        /// <summary>True while the server is still applying a new cluster configuration.</summary>
        bool Pending { get; }

        /// <summary>Why the last configuration failed; null when it did not.</summary>
        string ErrorMessage { get; }
    }
}
