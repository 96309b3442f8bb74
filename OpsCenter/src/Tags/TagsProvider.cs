using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Shared.Util;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The tags a tag filter offers: the connected systems' tags that are public or the user's own, one entry per name.
    /// </summary>
    public class TagsProvider
    {
        public async Task<IEnumerable<CollapsedOCCTagsModel>> GetTags(ISecurityManager securityManager)
        {
            var tags = await securityManager.Repository.Tags.GetAsync();
            return tags.Select(t => new OCCTagModel(t)).Where(t => t.IsPublic || t.IsOwner).CollapseTags().ToList();
        }
    }
}
