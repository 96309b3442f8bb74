/*
 * A Piece that also remembers the decoder its region was drawn on, so that region can be cleared
 * there later.
 */
using System;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class OverlayPiece : Piece
    {

        public Decoder Decoder { get; set; }

        public OverlayPiece(Decoder decoder, Region location, Guid batchId) : base(location, batchId)
        {
            Decoder = decoder;
        }
    }
}
