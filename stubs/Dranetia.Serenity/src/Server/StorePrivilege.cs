// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a privilege of a role, the permission it
// grants and the resources (data sources of the system) it is limited to or excludes.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// A privilege grants its permission on the whole system (the stand-in does not narrow permissions by resource);
    /// its linked resources are kept and read back. Changes save the role that holds it.
    /// </summary>
    public class StorePrivilege : ISerPrivilege
    {
        private readonly List<string> _resourceIds = new List<string>();

        public StorePrivilege(PermissionId permissionId)
        {
            PermissionId = permissionId;
        }

        internal StoreRole Role { get; set; }

        public string Id { get; } = Guid.NewGuid().ToString();

        public PermissionId PermissionId { get; }

        public int Priority { get; set; }

        public bool Restricted { get; set; }

        public bool ExcludeRestricted { get; set; }

        /// <summary>The linked resources (all linked ones for a restricted privilege, else none).</summary>
        public IList<ISerResource> Resources => Restricted ? Linked() : new List<ISerResource>();

        /// <summary>The linked resources that an unrestricted privilege excludes.</summary>
        public IList<ISerResource> ExcludedResources => Restricted ? new List<ISerResource>() : Linked();

        public int TotalResourcesCount => Resources.Count;

        public int TotalExcludedResourcesCount => ExcludedResources.Count;

        public Task GetResources(Func<PageData<ISerResource>, bool> pageCallback)
        {
            var linked = Linked();
            pageCallback?.Invoke(new PageData<ISerResource>(linked, linked.Count, linked.Count));
            return Task.CompletedTask;
        }

        /// <summary>Links the resources (ids, one or many); the restrictions text is the server's filter and is not kept.</summary>
        public Task<bool> LinkResource(object resourceIds, string restrictions)
        {
            var ids = resourceIds as IEnumerable<string> ?? new[] { resourceIds as string };
            _resourceIds.AddRange(ids.Where(id => id != null && !_resourceIds.Contains(id)).ToList());
            return SavedRole();
        }

        public Task<bool> UnLinkResource(List<string> unlinkedSources, string restrictions)
        {
            _resourceIds.RemoveAll(unlinkedSources.Contains);
            return SavedRole();
        }

        /// <summary>Takes the privilege off its role.</summary>
        public async Task<bool> DeleteAsync() => Role != null && Role.Privileges.Remove(this) && (await Role.SaveAsync()).IsSuccess;

        public async Task<SerenityResponse> SaveAsync() =>
            Role != null ? await Role.SaveAsync() : new SerenityResponse(false, "The privilege belongs to no role.", null);

        private async Task<bool> SavedRole() => (await SaveAsync()).IsSuccess;

        private IList<ISerResource> Linked() =>
            _resourceIds.Select(id => (ISerResource)new Resource(id, Role?.Store?.DataSources().FirstOrDefault(d => d.ID == id)?.Name, Role?.Store?.Id)).ToList();

        private class Resource : ISerResource
        {
            internal Resource(string id, string name, string systemId)
            {
                ResourceId = id;
                Name = name;
                SystemId = systemId;
            }

            public string Name { get; }

            public string ResourceId { get; }

            public string SystemId { get; }

            public string Type => "data_source";
        }
    }
}
