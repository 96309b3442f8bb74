// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Utils;

    public interface ISerPrivilege
    {
        Task<bool> DeleteAsync();

        IList<ISerResource> ExcludedResources { get; }

        bool ExcludeRestricted { get; set; }

        Task GetResources(Func<PageData<ISerResource>, bool> pageCallback);

        string Id { get; }

        Task<bool> LinkResource(object resourceIds, string restrictions);

        PermissionId PermissionId { get; }

        int Priority { get; set; }

        IList<ISerResource> Resources { get; }

        bool Restricted { get; set; }

        int TotalExcludedResourcesCount { get; }

        int TotalResourcesCount { get; }

        Task<bool> UnLinkResource(List<string> unlinkedSources, string restrictions);

        Task<SerenityResponse> SaveAsync();
    }
}
