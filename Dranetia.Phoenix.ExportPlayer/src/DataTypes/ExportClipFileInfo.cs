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
            // The decoder takes a file:// address (022 hands it the URI's original text), not a bare path.
            VideoUri = new Uri(new Uri(metadata.FilePath).AbsoluteUri);
        }

        public FileMetadata Metadata { get; }

        public Uri VideoUri { get; }

        public string DisplayName => Metadata.CameraName;

        public override string ToString() => DisplayName;
    }
}
