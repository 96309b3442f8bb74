// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the files uploaded to a system (firmware
// for its devices, say), kept in memory with their content.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreFile : ModifiableResource, ISerFile
    {
        private readonly byte[] _content;

        internal StoreFile(SerenityStore store, string filename, byte[] content)
        {
            Store = store;
            Filename = filename;
            _content = content;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Filename { get; }

        public Task DownloadAsync(Stream destination) => destination.WriteAsync(_content, 0, _content.Length);

        internal override bool SaveToStore() => Store.Save(this, Store.FileList, "file", Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.FileList, "file", Id);
    }

    /// <summary>Files of a system (all, or those of one name), and the upload of a new one.</summary>
    public class StoreFiles : ISerFiles
    {
        private readonly SerenityStore _store;
        private readonly List<StoreFile> _files;

        internal StoreFiles(SerenityStore store, List<StoreFile> files)
        {
            _store = store;
            _files = files;
        }

        public int Count => _files.Count;

        public ISerFile this[int index] => _files[index];

        /// <summary>Keeps the stream's content (from where it stands) under the name.</summary>
        public async Task<ISerFile> AddFile(string name, FileStream stream)
        {
            var content = new MemoryStream();
            await stream.CopyToAsync(content);
            var file = new StoreFile(_store, name, content.ToArray());
            await file.SaveAsync();
            return file;
        }
    }
}
