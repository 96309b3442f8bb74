// Stand-in for the video server's client SDK (Dranetia.Serenity): the folder tags and the last data source list
// across the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        /// <summary>The data sources the last full request returned (null before the first).</summary>
        public IList<ISerDataSource> LastDataSourceRequestResults { get; private set; }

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
