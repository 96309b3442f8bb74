/*
 * A Piece that links a region and a batch id, passed to the base class, to a video and a decoder
 * that are set once at construction.
 */
using System;
using System.Xml.Serialization;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
	public class VideoPiece : Piece
	{
		public Core.DecoderBase Decoder { get; }
		public Video Video { get; }

    public VideoPiece(Video video, Core.DecoderBase decoder, Region location, Guid batchId)
      : base(location, batchId)
    {
      Decoder = decoder;
      Video = video;
    }
	}
}
