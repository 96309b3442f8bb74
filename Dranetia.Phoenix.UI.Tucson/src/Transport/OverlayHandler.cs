/*
 * Sends overlay images to decoders found in the configuration under each message's recipient id.
 * Messages for recipients with no configured decoder are ignored. One OverlayPiece per recipient
 * records the decoder, the region drawn and the batch id. The next message for that recipient
 * clears the old region while setting the new image, and Delete or ClearOtherBatches use the
 * stored pieces to erase what was drawn.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public class OverlayHandler : IHandler
    {
        private readonly ITucsonConfig _configuration;
        /// <summary>
        /// Keyed by recipient id; each entry describes the overlay currently drawn for that
        /// recipient.
        /// </summary>
        private readonly IDictionary<int, OverlayPiece> _overlayPieces;

        public OverlayHandler(ITucsonConfig configuration)
        {
            _configuration = configuration;
            _overlayPieces = new ConcurrentDictionary<int, OverlayPiece>();
        }

        public async Task Handle(Message message, Guid batchId)
        {
            if (_configuration.Decoders.TryGetValue(message.RecipientId, out Decoder decoder))
            {
                // A decoder that already shows an overlay gets one combined call: clear the stored
                // region and set the new image. Without a stored piece, the image is simply set.
                if (_overlayPieces.TryGetValue(message.RecipientId, out OverlayPiece existingOverlay))
                {
                    var previousDecoder = existingOverlay.Decoder;
                    var overlay = message.Overlay;
                    // The cleared area comes from the stored piece and the set area from the new
                    // message.
                    var previousRegion = existingOverlay.Location;
                    // Region floats are truncated toward zero by the int casts, so 10.7 becomes
                    // 10.
                    await previousDecoder.GraphicClearSet((int) previousRegion.X,
                        (int) previousRegion.Y,
                        (int) previousRegion.Width,
                        (int) previousRegion.Height,
                        (int) overlay.Region.X,
                        (int) overlay.Region.Y,
                        (int) overlay.Region.Width,
                        (int) overlay.Region.Height,
                        message.Overlay.Image.Pixels,
                        message.Overlay.Region.WindowId);

                    // The entry must be removed first, because Add through IDictionary throws when
                    // the key already exists.
                    _overlayPieces.Remove(message.RecipientId);
                }
                else
                {
                    await decoder.GraphicSet((int) message.Overlay.Region.X, (int) message.Overlay.Region.Y,
                        (int) message.Overlay.Region.Width, (int) message.Overlay.Region.Height,
                        message.Overlay.Image.Pixels, message.Overlay.Region.WindowId);
                }

                // The stored piece is replaced on every handled message, so it always describes
                // the latest region and batch.
                existingOverlay = new OverlayPiece(decoder, message.Overlay.Region, batchId);
                _overlayPieces.Add(message.RecipientId, existingOverlay);
            }
        }

        public async Task Delete()
        {
            // Clears every stored region on its own decoder, then forgets all pieces.
            await _overlayPieces.Values.ForEachAsync(piece => Delete(piece.Decoder, piece.Location));
            _overlayPieces.Clear();
        }

        private Task Delete(Decoder decoder, Region region)
        {
            return decoder.GraphicClear((int) region.X, (int) region.Y, (int) region.Width, (int) region.Height,
                region.WindowId);
        }

        /// <summary>
        /// Clears and forgets every piece whose batch id differs from the current one. It walks the
        /// indices from last to first, and removal uses the decoder's Monitor.Id as the dictionary
        /// key. The clears start without waiting for each other, and the returned task completes
        /// when all of them have finished.
        /// </summary>
        public Task ClearOtherBatches(Guid currentBatchId)
        {
            var tasks = new List<Task>();

            for (int lcv = _overlayPieces.Count - 1; lcv >= 0; lcv--)
            {
                var piece = _overlayPieces.Values.ElementAt(lcv);

                if (piece.BatchId != currentBatchId)
                {
                    var decoder = piece.Decoder;
                    var region = piece.Location;

                    _overlayPieces.Remove(decoder.Monitor.Id);

                    Task task = Delete(decoder, region);
                    tasks.Add(task);
                }
            }

            return Task.WhenAll(tasks);
        }
    }
}
