// Stand-in for the video server's client SDK (Dranetia.Serenity): the folder tags and the last data source list
// across the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        /// <summary>The data sources the last full request returned (null before the first).</summary>
        public IList<ISerDataSource> LastDataSourceRequestResults { get; private set; }

        /// <summary>The members of every connected system, in system order.</summary>
        public async Task<List<ISerMember>> GetMembersAsync()
        {
            var members = new List<ISerMember>();
            foreach (var system in ConnectionStore.GetConnectedSystems())
            {
                members.AddRange(await system.GetMembersAsync());
            }

            return members;
        }

        /// <summary>The data sources linked to any of the tags (named by name or id), on every connected system.</summary>
        public async Task<IList<ISerDataSource>> GetDataSourcesByTagAsync(IList<string> tags)
        {
            var result = new List<ISerDataSource>();
            foreach (var system in ConnectionStore.GetConnectedSystems())
            {
                var systemTags = (await system.GetAllNonFolderTags()).Concat(await system.GetAllFolderTags());
                var ids = new HashSet<string>(systemTags.Where(t => tags.Contains(t.Name) || tags.Contains(t.ID)).SelectMany(t => t.LinkedResourceIds));
                result.AddRange((await system.GetAllDataSourcesAsync(null, false, null, null)).Where(d => ids.Contains(d.ID)));
            }

            return result;
        }

        /// <summary>The folder tags of every connected system, in system order.</summary>
        public async Task<IList<ISerTag>> GetAllFolderTags()
        {
            var tags = new List<ISerTag>();
            foreach (var system in ConnectionStore.GetConnectedSystems())
            {
                tags.AddRange(await system.GetAllFolderTags());
            }

            return tags;
        }
    }
}
