// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the files uploaded to one system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly List<StoreFile> _files = new List<StoreFile>();

        internal List<StoreFile> FileList => _files;

        internal List<StoreFile> Files() => Snapshot(_files);
    }
}
