// Stand-in for the video server's client SDK (Dranetia.Serenity): the tags of the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;

    /// <summary>The tags (and folder tags) each connected system shows its user, read from the systems each time.</summary>
    public class SerTags : ISerTags
    {
        private readonly ISerenityConnectionStore _connectionStore;

        public SerTags(ISerenityConnectionStore connectionStore)
        {
            _connectionStore = connectionStore;
        }

        public Task<IList<ISerTag>> GetAsync() => GetAll();

        public async Task<IList<ISerTag>> GetAll()
        {
            var tags = new List<ISerTag>();
            foreach (var system in _connectionStore.GetConnectedSystems())
            {
                tags.AddRange(await system.GetAllNonFolderTags());
                tags.AddRange(await system.GetAllFolderTags());
            }

            return tags;
        }

        /// <summary>Nothing is cached, so there is nothing to reload.</summary>
        public Task Refresh(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
