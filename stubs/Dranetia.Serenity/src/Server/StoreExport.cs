// Stand-in for the video server behind the client SDK (Dranetia.Serenity): an export job a system holds, and the
// archive it makes.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// An export of recorded spans. It starts Pending; its job (on a worker thread) is Exporting while it gathers the
    /// recordings of each clip, then Completed with its archive, or Failed when a clip's data source is gone or
    /// recorded nothing in the span. The archive is the one the export player (011) opens: a .zip of the recordings'
    /// video files, the clip list "clips.xml" (an <c>ArrayOfFileMetadata</c>: CameraName, StartTime and EndTime in UTC,
    /// HasAudio, FilePath within the archive) and "signature.sha256" (the sha256sum lines of every other entry).
    /// </summary>
    public class StoreExport : ModifiableResource, ISerExport
    {
        private const string ClipListEntry = "clips.xml";
        private const string SignatureEntry = "signature.sha256";

        private readonly string _password;
        private byte[] _archive;

        internal StoreExport(SerenityStore store, string name, string owner, string password, IList<SerExportClip> clips)
        {
            Store = store;
            Id = Guid.NewGuid().ToString();
            Name = name;
            Owner = owner;
            _password = password;
            ExportClips = clips.Cast<ISerExportClip>().ToList();
            Initiated = DateTime.UtcNow;
            Status = ExportStatus.Pending;
        }

        public string Id { get; }

        public string Name { get; set; }

        public string Owner { get; }

        public IList<ISerExportClip> ExportClips { get; }

        public DateTime Initiated { get; set; }

        public DateTime Completed { get; set; }

        public ExportStatus Status { get; set; }

        public float PercentComplete { get; set; }

        public int Remaining { get; set; }

        /// <summary>The archive's size in KB.</summary>
        public long Size { get; private set; }

        public bool HasDownloadExportPermission => ActingUserHolds(PermissionId.DownloadExport);

        /// <summary>What the server embeds with the export: its owner as the system holds that user.</summary>
        public ISerExportEmbeddedResources EmbeddedResources =>
            new ExportResources(Store.Users().FirstOrDefault(u => string.Equals(u.Name, Owner, StringComparison.OrdinalIgnoreCase)));

        internal bool Trashed { get; private set; }

        public Task<string> GetPassword() => Task.FromResult(_password);

        public Task<HttpStatusCode> TrashExportAsync() => Task.FromResult(Move(true) ? HttpStatusCode.NoContent : HttpStatusCode.NotFound);

        public Task<bool> RestoreExportAsync() => Task.FromResult(Move(false));

        internal override bool SaveToStore() => Store.Save(this, Store.ExportList, null, Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.ExportList, null, Id);

        /// <summary>Makes the archive; the export's status tells how far it got.</summary>
        internal void Run()
        {
            Store.Change(() => Status = ExportStatus.Exporting);
            var files = new List<KeyValuePair<string, byte[]>>();
            var clipList = new MemoryStream();
            using (var writer = XmlWriter.Create(clipList, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("ArrayOfFileMetadata");
                for (var i = 0; i < ExportClips.Count; i++)
                {
                    var clip = ExportClips[i];
                    var dataSource = Store.FindDataSource(clip.DataSourceId) as StoreDataSource;
                    var recordings = dataSource?.GetClipsAsync(ClipType.Recorded, clip.StartTime, clip.EndTime).Result.Cast<StoreClip>().ToList();
                    if (recordings == null || recordings.Count == 0)
                    {
                        Store.Change(() => Status = ExportStatus.Failed);
                        return;
                    }

                    foreach (var recording in recordings)
                    {
                        var file = $"clip{files.Count + 1}.mkv";
                        files.Add(new KeyValuePair<string, byte[]>(file, recording.Media ?? new byte[0]));
                        writer.WriteStartElement("FileMetadata");
                        writer.WriteElementString("CameraName", dataSource.Name);
                        writer.WriteElementString("StartTime", (recording.Start > clip.StartTime ? recording.Start : clip.StartTime).ToSerenityUTCString());
                        writer.WriteElementString("EndTime", (recording.EndOrNow < clip.EndTime ? recording.EndOrNow : clip.EndTime).ToSerenityUTCString());
                        writer.WriteElementString("HasAudio", dataSource.HasAudio ? "true" : "false");
                        writer.WriteElementString("FilePath", file);
                        writer.WriteEndElement();
                    }

                    Store.Change(() => PercentComplete = 100f * (i + 1) / ExportClips.Count);
                }

                writer.WriteEndElement();
            }

            files.Add(new KeyValuePair<string, byte[]>(ClipListEntry, clipList.ToArray()));
            using (var sha = SHA256.Create())
            {
                var signature = string.Concat(files.Select(f => string.Concat(sha.ComputeHash(f.Value).Select(b => b.ToString("x2"))) + "  " + f.Key + "\n"));
                files.Add(new KeyValuePair<string, byte[]>(SignatureEntry, Encoding.UTF8.GetBytes(signature)));
            }

            byte[] archive;
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (var file in files)
                    {
                        using (var entry = zip.CreateEntry(file.Key).Open())
                        {
                            entry.Write(file.Value, 0, file.Value.Length);
                        }
                    }
                }

                archive = stream.ToArray();
            }

            Store.Change(() =>
            {
                _archive = archive;
                Size = (archive.Length + 1023) / 1024;
                Remaining = 0;
                Completed = DateTime.UtcNow;
                return Status = ExportStatus.Completed;
            });
        }

        /// <summary>Writes the archive to the file on a worker thread, reporting the bytes written; a cancel stops it.</summary>
        public void DownloadExportAsync(string filePath, SerDownloadCallbacks downloadCallback)
        {
            Task.Run(() =>
            {
                var archive = _archive;
                if (Status != ExportStatus.Completed || archive == null)
                {
                    downloadCallback.Completed?.Invoke(true, $"The export \"{Name}\" is not complete.");
                    return;
                }

                var cancelled = false;
                string error = null;
                try
                {
                    using (var file = File.Create(filePath))
                    {
                        for (var written = 0; written < archive.Length && !cancelled; )
                        {
                            cancelled = downloadCallback.Cancellation?.IsCancellationRequested ?? false;
                            var count = Math.Min(64 * 1024, archive.Length - written);
                            file.Write(archive, written, count);
                            written += count;
                            downloadCallback.ProgressChanged?.Invoke(written);
                        }
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    error = e.Message;
                }

                downloadCallback.Completed?.Invoke(cancelled || error != null, error);
            });
        }

        private bool Move(bool toTrash) => Store.Change(() =>
        {
            if (!Store.Exports().Contains(this))
            {
                return false;
            }

            Trashed = toTrash;
            return true;
        });

        public override string ToString() => $"[Export \"{Name}\" {Status}]";

        private class ExportResources : ISerExportEmbeddedResources
        {
            public ExportResources(ISerUser user)
            {
                User = user;
            }

            public ISerUser User { get; }
        }
    }
}
