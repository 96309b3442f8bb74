using System;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Where a tile's video comes from: the main stream, an optional lower-quality stream and an
    /// optional metadata stream.
    /// </summary>
    public class VideoEndPoint
    {
        public VideoEndPoint(string primaryUri, string stepDownUri = null, string metadataUri = null)
        {
            PrimaryUri = primaryUri;
            StepDownUri = stepDownUri;
            MetadataUri = metadataUri;
        }

        public VideoEndPoint(Uri primaryUri) : this(primaryUri?.ToString())
        {
        }

        public string PrimaryUri { get; }

        public string StepDownUri { get; }

        public string MetadataUri { get; }
    }
}
