// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a drawing with its markers.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>A drawing of the in-memory system: name, provider, image type, its image bytes and its markers.</summary>
    public class StoreDrawing : ISerDrawing, ISerResourceBase
    {
        private readonly SerenityStore _store;
        private readonly List<StoreMarker> _markers = new List<StoreMarker>();

        internal StoreDrawing(SerenityStore store, string name, string provider, DrawingImageType imageType, byte[] image)
        {
            _store = store;
            Name = name;
            Provider = provider;
            ImageType = imageType;
            Image = image;
            LastModified = DateTime.UtcNow;
        }

        public string ID { get; internal set; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public string Provider { get; set; }

        public DrawingImageType ImageType { get; private set; }

        public DateTime? LastModified { get; private set; }

        internal byte[] Image { get; private set; }

        /// <summary>Served by the system's HTTP side; null while none runs.</summary>
        public string ImageUri => _store.HttpBase == null ? null : new Uri(_store.HttpBase, $"drawings/{ID}/image").AbsoluteUri;

        public Dranetia.Serenity.Interfaces.Custom.ISerMapSettings MapSettings { get; set; }

        public Task<ISerMarker> AddMarker(SerNewMarker newMarker)
        {
            var marker = new StoreMarker(_store, this, newMarker);
            return Task.FromResult<ISerMarker>(_store.Change(() =>
            {
                lock (_markers)
                {
                    _markers.Add(marker);
                }

                LastModified = DateTime.UtcNow;
                return marker;
            }));
        }

        /// <summary>The markers as one page; a callback that answers false stops after it.</summary>
        public Task<IList<ISerMarker>> GetMarkers(Func<PageData<ISerMarker>, bool> pageCallback = null, bool arg1 = false)
        {
            List<ISerMarker> markers;
            lock (_markers)
            {
                markers = _markers.Cast<ISerMarker>().ToList();
            }

            pageCallback?.Invoke(new PageData<ISerMarker>(markers, markers.Count, null));
            return Task.FromResult<IList<ISerMarker>>(markers);
        }

        public Task<SerenityResponse> SetImage(string filePath = null, DrawingImageType imageType = default)
        {
            SetImage(System.IO.File.ReadAllBytes(filePath), imageType);
            return Task.FromResult(new SerenityResponse(true, null, null));
        }

        public Task Refresh() => Task.CompletedTask;

        public Task<bool> SaveAsync() => Task.FromResult(_store.Change(() => true, this));

        public Task<bool> DeleteAsync() => Task.FromResult(_store.RemoveDrawing(this));

        internal bool Remove(StoreMarker marker) => _store.Change(() =>
        {
            lock (_markers)
            {
                return _markers.Remove(marker);
            }
        });

        /// <summary>The background data (heob) uploaded with a DWG drawing; null while none is.</summary>
        internal byte[] Heob { get; set; }

        /// <summary>Who holds the edit lock ("name@domain"); null while nobody does.</summary>
        internal string LockOwner { get; set; }

        internal DateTime? SetImage(byte[] image, DrawingImageType imageType) => _store.Change(() =>
        {
            Image = image;
            ImageType = imageType;
            return LastModified = DateTime.UtcNow;
        });

        /// <summary>Writes the drawing's image bytes to the file.</summary>
        public Task DownloadImage(string filePath)
        {
            System.IO.File.WriteAllBytes(filePath, Image);
            return Task.CompletedTask;
        }
    }

    /// <summary>A marker on a drawing: a position, a direction and the resource it stands for.</summary>
    public class StoreMarker : ISerMarker
    {
        private readonly SerenityStore _store;
        private readonly StoreDrawing _drawing;

        internal StoreMarker(SerenityStore store, StoreDrawing drawing, SerNewMarker newMarker)
        {
            _store = store;
            _drawing = drawing;
            X = newMarker.X;
            Y = newMarker.Y;
            Direction = (int)newMarker.Angle;
            Name = newMarker.Name;
            ResourceRef = newMarker.ResourceRef;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Name { get; }

        public double X { get; set; }

        public double Y { get; set; }

        public int? Direction { get; set; }

        public SerResourceRef ResourceRef { get; }

        /// <summary>The data source or drawing the marker refers to, as the store holds it.</summary>
        public ISerResourceBase EmbeddedResource =>
            _store.FindDataSource(ResourceRef?.Id) as ISerResourceBase ?? _store.Drawings().FirstOrDefault(d => d.ID == ResourceRef?.Id);

        public Task<ISerDataSource> GetLinkedDataSource() => Task.FromResult(_store.FindDataSource(ResourceRef?.Id));

        public Task<ISerDrawing> GetLinkedDrawing() =>
            Task.FromResult<ISerDrawing>(_store.Drawings().FirstOrDefault(d => d.ID == ResourceRef?.Id));

        public Task<ISerAccessPoint> GetLinkedAccessPoint() =>
            Task.FromResult(_store.Devices().SelectMany(d => d.EmbeddedAccessPoints).FirstOrDefault(a => a.ID == ResourceRef?.Id));

        public Task<ISerAlarmInput> GetLinkedAlarmInput() =>
            Task.FromResult(_store.Devices().SelectMany(d => d.EmbeddedAlarmInputs).FirstOrDefault(a => a.Id == ResourceRef?.Id));

        public Task<bool> SaveAsync() => Task.FromResult(_store.Change(() => true, this));

        public Task<bool> DeleteAsync()
        {
            _drawing.Remove(this);
            return Task.FromResult(true);
        }
    }
}
