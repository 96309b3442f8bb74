using System;

namespace Dranetia.Phoenix.ExportPlayer.DataTypes
{
    /// <summary>
    /// One clip of an opened export: its metadata and the URI the decoder plays it from.
    /// </summary>
    public class ExportClipFileInfo
    {
        public ExportClipFileInfo(FileMetadata metadata)
        {
            Metadata = metadata;
            VideoUri = new Uri(metadata.FilePath);
        }

        public FileMetadata Metadata { get; }

        public Uri VideoUri { get; }

        public string DisplayName => Metadata.CameraName;

        public override string ToString() => DisplayName;
    }
}
