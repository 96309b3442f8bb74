using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Our version of a SerPrivilege.  This separates us from the SerPrivilege class used
    /// in the older Serenity client.  Migrating away from the old client requires us to have
    /// something that isn't specific to one or the other clients, so this is our version of it.
    /// We're just using this to keep track of things that won't be anywhere but in Privileges.
    /// </summary>
    public class DrareDorPrivilege
    {
        /// <summary>
        /// Only Resources is created here; ExcludedResources stays null until assigned.
        /// </summary>
        public DrareDorPrivilege()
        {
            Resources = new List<DrareDorResourceModel>();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorPrivilege"/> class.
        /// </summary>
        /// <param name="privilege">SerPrivilege to base this off of so we can know what properties to include.</param>
        public DrareDorPrivilege(ISerPrivilege privilege)
        {
            Id = privilege.Id;
            // A priority of 0 from the service is replaced with 250, the same default Clear()
            // restores, so 0 never reaches this model.
            Priority = privilege.Priority == 0 ? 250 : privilege.Priority;
            Restricted = privilege.Restricted;
            ExcludeRestricted = privilege.ExcludeRestricted;
            PermissionId = privilege.PermissionId;
            // The count follows the mode: when ExcludeRestricted is set it reports excluded
            // resources, otherwise permitted ones. A missing total becomes 0.
            ResourceCount = ExcludeRestricted ? privilege?.TotalExcludedResourcesCount ?? 0 : privilege?.TotalResourcesCount ?? 0;
            Resources = GetResources(privilege.Resources);
            ExcludedResources = GetResources(privilege.ExcludedResources);
        }

        // Id of the privilege from Serenity.
        public string Id { get; set; }

        // User can read/modify value
        public int Priority { get; set; }

        // User can read/modify value
        public bool Restricted { get; set; }

        // User can read/modify value
        public bool ExcludeRestricted { get; set; }

        // User can read/modify value
        public PermissionId PermissionId { get; set; }

        // User can read/modify value
        public int ResourceCount { get; set; }

        // User can read/modify value
        public IList<DrareDorResourceModel> Resources { get; set; }

        // User can read/modify value
        public IList<DrareDorResourceModel> ExcludedResources { get; set; }

        // Clear the Privilege's details
        public void Clear()
        {
            // PermissionId, Resources and ExcludedResources keep their current values; only the
            // scalar details are reset.
            Id = string.Empty;
            Priority = 250;
            Restricted = false;
            ExcludeRestricted = false;
            ResourceCount = 0;
        }

        // Update the Privilege details with the privilegeDetails since it's a 
        // view and not the actual privilege
        public void UpdateDetailsFrom(DrareDorPrivilege privilegeDetails)
        {
            Id = privilegeDetails.Id;
            Priority = privilegeDetails.Priority;
            Restricted = privilegeDetails.Restricted;
            ExcludeRestricted = privilegeDetails.ExcludeRestricted;
            ResourceCount = privilegeDetails.ResourceCount;
            // The lists are shared by reference with privilegeDetails, so later edits to either
            // object's lists show in both.
            Resources = privilegeDetails.Resources;
            ExcludedResources = privilegeDetails.ExcludedResources;
        }

        /// <summary>
        /// Determines whether the privilege contains the specified resource id.
        /// </summary>
        /// <param name="resourceId">The resource identifier.</param>
        /// <returns>
        ///   <c>true</c> if the privilege contains the specified resource; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsResource(string resourceId)
        {
            // Null list entries are skipped. The comparison is case-sensitive, and a resource with
            // a null ResourceId throws rather than returning false.
            return Resources?.Any(resource => resource?.ResourceId.Equals(resourceId) ?? false) ?? false;
        }

        /// <summary>
        /// Covert a list of SerResource's into a list of DrareDorResource's
        /// </summary>
        /// <param name="serResources">List of SerResource's to convert.</param>
        /// <returns>List of DrareDorResource's</returns>
        private IList<DrareDorResourceModel> GetResources(IList<ISerResource> serResources)
        {
            // A null source list yields an empty list, never null, so callers can enumerate the
            // result directly.
            IList<DrareDorResourceModel> resources = new List<DrareDorResourceModel>();
            if (serResources != null)
            {
                foreach (ISerResource serResource in serResources)
                {
                    resources.Add(new DrareDorResourceModel(serResource));
                }
            }

            return resources;
        }
    }
    public class DrareDorResourceModel
    {
        public DrareDorResourceModel()
        {    
        }

        public DrareDorResourceModel(ISerResource resource)
        {
            Type = resource.Type;
            SystemId = resource.SystemId;
            ResourceId = resource.ResourceId;
            Name = resource.Name;
        }

        public string Type { get; set; }

        public string SystemId { get; set; }

        public string ResourceId { get; set; }

        public string Name { get; set; }
    }
}
