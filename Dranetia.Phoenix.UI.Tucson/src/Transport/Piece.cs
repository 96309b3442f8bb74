/*
 * Base record of a drawn region and the id of the batch it belonged to.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public abstract class Piece
    {
        public Region Location { get; set; }
        public Guid BatchId { get; set; }

        public Piece(Region location, Guid batchId)
        {
            Location = location;
            BatchId = batchId;
        }
    }
}
