// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the member systems one system aggregates,
// and the cluster configuration of a physical system.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Interfaces.Streaming;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>A member system: another in-memory system, added with the credentials of one of its administrators.</summary>
    public class StoreMember : ModifiableResource, ISerMember
    {
        internal StoreMember(SerenityStore store)
        {
            Store = store;
        }

        public string ID { get; } = Guid.NewGuid().ToString();

        public string Name => SerenityStore.ForHost(Host).Name;

        public string Host { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public int Bandwidth { get; set; }

        public ProtocolType RtspCapability { get; set; }

        /// <summary>Attached while its administrator's credentials are still good, else detached.</summary>
        public MemberState State => StoreMembers.IsAdministrator(Host, UserName, Password) ? MemberState.Attached : MemberState.UnauthorizedAndDetached;

        public Task<bool> RefreshMemberSystem() => Task.FromResult(State == MemberState.Attached);

        internal override bool SaveToStore() => Store.Save(this, Store.MemberList, "member", ID, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.MemberList, "member", ID);
    }

    /// <summary>The members of a system and the link that adds one (for a user with the cluster permission).</summary>
    public class StoreMembers : ISerMembers
    {
        private readonly SerenityStore _store;
        private readonly StoreUser _user;

        internal StoreMembers(SerenityStore store, StoreUser user)
        {
            _store = store;
            _user = user;
        }

        public bool HasAddMemberPermission => _user.Holds(PermissionId.ClusterConfig);

        public ISerNewMember GetSerNewMember() => new NewMember();

        /// <summary>Adds the member; refused when its credentials are not an administrator's of that system, or it is a member already.</summary>
        public async Task<string> CreateNewMember(ISerNewMember serNewMember)
        {
            if (!IsAdministrator(serNewMember.Host, serNewMember.UserName, serNewMember.Password))
            {
                throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.AuthBadCredentials);
            }

            if (_store.Members().Any(m => SerenityStore.HostOf(m.Host) == SerenityStore.HostOf(serNewMember.Host)))
            {
                throw new SerenityException(HttpStatusCode.Conflict, SerenityCode.Conflict);
            }

            var member = new StoreMember(_store)
            {
                Host = serNewMember.Host, Port = serNewMember.Port, UserName = serNewMember.UserName, Password = serNewMember.Password,
                Bandwidth = serNewMember.Bandwidth,
                RtspCapability = Enum.TryParse(serNewMember.RtspCapability, out ProtocolType protocol) ? protocol : default(ProtocolType),
            };
            await member.SaveAsync();
            return member.ID;
        }

        public Task<bool> ValidateMemberAdministratorCredentials(string userName, string password, string host, int port) =>
            Task.FromResult(IsAdministrator(host, userName, password));

        public IEnumerator<ISerMember> GetEnumerator() => _store.Members().Cast<ISerMember>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>True when the system at the host holds this user with this password, with full rights.</summary>
        internal static bool IsAdministrator(string host, string userName, string password) =>
            host != null && SerenityStore.ForHost(host).CheckCredentials(userName, password)?.Holds(PermissionId.FULLRIGHTS) == true;

        private class NewMember : ISerNewMember
        {
            public string Host { get; set; }

            public string UserName { get; set; }

            public string Password { get; set; }

            public int Bandwidth { get; set; }

            public int Port { get; set; }

            public string RtspCapability { get; set; }

            public string RtspCapabilityToStringConverter(Enum capability) => capability?.ToString();
        }
    }

    /// <summary>
    /// The cluster configuration of a physical system: its nodes (the system itself first), its mode and addresses as
    /// saved. Its status is the store's (<see cref="Status"/>, Normal unless set).
    /// </summary>
    public class StoreCluster : ISerConfigVxCluster
    {
        private readonly SerenityStore _store;

        internal StoreCluster(SerenityStore store)
        {
            _store = store;
            Nodes = new List<ISerVxNode> { new Node(store.Address, "core", this) };
        }

        public ClusterAvailabilityMode? AvailabilityMode { get; set; }

        public bool EnableVxsStreamProxy { get; set; }

        public string ExportPath { get; set; }

        public bool? ExportPathEnabled { get; set; } = false;

        public string ExportPathPassword { get; set; }

        public string ExportPathUsername { get; set; }

        public string MgTranscast { get; set; }

        public int? NodeLicenseLimit => null;

        public List<ISerVxNode> Nodes { get; }

        public VxConfigStatus Status { get; set; } = VxConfigStatus.Normal;

        public string VxCoreVIP { get; set; }

        public string VxMediaGatewayVIP { get; set; }

        public bool Pending => false;

        public string ErrorMessage => null;

        public Task<ISerConfigTime> GetConfigTimeAsync() => new StoreConfig(_store).GetConfigTimeAsync();

        public Task<ISerConfigLdap> GetLdapConfigAsync() => new StoreConfig(_store).GetLdapConfigAsync();

        public bool IsFieldSupported(string arg0) => GetType().GetProperty(arg0) != null;

        /// <summary>Keeps the configuration as set here (across the read of what another process wrote) and tells subscribers.</summary>
        public Task<SerenityResponse> SaveConfigAsync()
        {
            _store.Change(() => this, this);
            _store.Publish("admin/cluster_modified", _store.Id, null);
            return Task.FromResult(new SerenityResponse(true, null, null));
        }

        /// <summary>Keeps the mode and the addresses, adds the hosts and database nodes not held yet, and tells subscribers.</summary>
        public Task<dynamic> SetNewConfig(ClusterAvailabilityMode availabilityMode, IList<string> hosts, IList<string> vxDbNodes, string mgTranscast, string vxCoreVIP, string vxMediaGatewayVIP)
        {
            _store.Change(() =>
            {
                AvailabilityMode = availabilityMode;
                MgTranscast = mgTranscast;
                VxCoreVIP = vxCoreVIP;
                return VxMediaGatewayVIP = vxMediaGatewayVIP;
            });

            return AddNewNodes(hosts, vxDbNodes);
        }

        /// <summary>
        /// Adds the cores and database nodes not held yet and tells subscribers. The client reads the answer as its own
        /// ConfigResponse (Dranetia.Phoenix.Common), which the SDK stand-in can't reference (Common references it): it is
        /// made by that type's name.
        /// </summary>
        public Task<dynamic> AddNewNodes(IList<string> nodes, IList<string> vxdb)
        {
            _store.Change(() =>
            {
                foreach (var node in (nodes ?? new string[0]).Select(h => new Node(h, "core", this)).Concat((vxdb ?? new string[0]).Select(h => new Node(h, "vxdb", this))))
                {
                    if (!Nodes.Any(n => n.Host == node.Host))
                    {
                        Nodes.Add(node);
                    }
                }

                return Nodes.Count;
            });

            _store.Publish("admin/cluster_modified", _store.Id, null);
            var response = Activator.CreateInstance(Type.GetType("Dranetia.Phoenix.Common.Model.ConfigResponse, Dranetia.Phoenix.Common", true));
            response.GetType().GetProperty("IsSuccess").SetValue(response, true);
            return Task.FromResult<dynamic>(response);
        }

        /// <summary>A network path is valid when it is a folder this machine reaches.</summary>
        public Task<bool> ValidateNetworkStoragePath(string path, string username, string password) => Task.FromResult(System.IO.Directory.Exists(path));

        private class Node : ISerVxNode
        {
            private readonly StoreCluster _cluster;

            internal Node(string host, string nodeType, StoreCluster cluster)
            {
                Host = host;
                NodeType = nodeType;
                _cluster = cluster;
            }

            public string Host { get; }

            public VxConfigStatus Status => _cluster.Status;

            public string NodeType { get; }
        }
    }
}
