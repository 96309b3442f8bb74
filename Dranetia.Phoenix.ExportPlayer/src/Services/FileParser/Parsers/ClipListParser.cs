using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Dranetia.Phoenix.ExportPlayer.DataTypes;

namespace Dranetia.Phoenix.ExportPlayer.Services.FileParser.Parsers
{
    /// <summary>
    /// Reads an export's clip list: an XML file (<c>ArrayOfFileMetadata</c>) that lists each clip's metadata; a
    /// clip's file path may be relative to the list's folder.
    /// </summary>
    internal class ClipListParser : IParser
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<FileMetadata>));

        public List<FileMetadata> Clips { get; } = new List<FileMetadata>();

        public Task Open(FileInfo info)
        {
            return Task.Run(() =>
            {
                List<FileMetadata> clips;
                using (var stream = info.OpenRead())
                {
                    clips = (List<FileMetadata>)Serializer.Deserialize(stream);
                }

                foreach (var clip in clips)
                {
                    clip.FilePath = Path.Combine(info.DirectoryName, clip.FilePath);
                    clip.StartTime = ToUtc(clip.StartTime);
                    clip.EndTime = ToUtc(clip.EndTime);
                    Clips.Add(clip);
                }
            });
        }

        /// <summary>The list's times are UTC; the serializer reads a time with a zone as local and one without as unspecified.</summary>
        private static DateTime ToUtc(DateTime time) =>
            time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : DateTime.SpecifyKind(time, DateTimeKind.Utc);
    }
}
