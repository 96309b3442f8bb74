// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the drawings (maps) a system holds and
// the address of its plain HTTP side, which serves their images.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;

    public partial class SerenityStore
    {
        private readonly List<StoreDrawing> _drawings = new List<StoreDrawing>();

        /// <summary>The drawings' ids in the order a client last gave (PATCH /drawings).</summary>
        internal List<string> DrawingOrder { get; } = new List<string>();

        /// <summary>Where this system's HTTP side listens, once a <see cref="SerenityHttpServer"/> runs for it.</summary>
        [field: NonSerialized]
        public Uri HttpBase { get; internal set; }

        /// <summary>A drawing whose image (or geodatabase) is the given bytes; provider "esri" marks a world map.</summary>
        public ISerDrawing AddDrawing(string name, string provider, DrawingImageType imageType, byte[] image = null)
        {
            var drawing = new StoreDrawing(this, name, provider, imageType, image ?? new byte[0]);
            return Change(() =>
            {
                lock (_lock)
                {
                    _drawings.Add(drawing);
                }

                return drawing;
            });
        }

        internal List<StoreDrawing> Drawings()
        {
            lock (_lock)
            {
                return _drawings.ToList();
            }
        }

        internal bool RemoveDrawing(StoreDrawing drawing) => Change(() =>
        {
            lock (_lock)
            {
                return _drawings.Remove(drawing);
            }
        });

        internal ISerDataSource FindDataSource(string id)
        {
            lock (_lock)
            {
                return _dataSources.FirstOrDefault(d => d.ID == id);
            }
        }
    }
}
