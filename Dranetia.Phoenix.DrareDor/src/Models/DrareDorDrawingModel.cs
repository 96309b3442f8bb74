/*
 * Wraps a drawing object so it can serve as a map resource and a filterable source tag. Name and
 * Provider read and write the wrapped drawing live, and their setters raise change notifications.
 * LoadImage fetches the image through the file cache, keyed by ID and last-modified time, with a
 * download callback. Markers, save, delete and refresh are passed straight to the wrapped drawing.
 */
using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Serenity.Resources;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorDrawingModel : DrawingModel, ISourceTag, IMapResource
    {
        private readonly ISerDrawing _serDrawing;
        private readonly FileCache _fileCache;
        private bool _isSourceAvailable = true;

        /// <summary>
        /// Leaves both the wrapped drawing and the cache null. Only AddMarker and LoadImage check
        /// for a missing drawing; the other members assume one is set.
        /// </summary>
        public DrareDorDrawingModel()
        {
        }

        /// <summary>
        /// Only ID is copied. All other drawing data is read from the wrapped object each time it
        /// is accessed.
        /// </summary>
        public DrareDorDrawingModel(ISerDrawing serDrawing, FileCache cacheHandler)
        {
            ID = serDrawing.ID;

            _serDrawing = serDrawing;
            _fileCache = cacheHandler;
        }

        public string Name
        {
            get => _serDrawing.Name;
            set 
            {
                _serDrawing.Name = value; 
                NotifyPropertyChanged();
            }
        }

        public MapResourceType ResourceType => MapResourceType.Drawing;

        Maps.Icons.IconTargetType IMapResource.MapIconTargetType => Maps.Icons.IconTargetType.Drawing;

        string IMapResource.Id => ID;

        public string Provider
        {
            get => _serDrawing.Provider;
            set
            {
                _serDrawing.Provider = value; 
                NotifyPropertyChanged();
            }
        }
        public DrawingImageType ImageType => _serDrawing.ImageType;

        public bool IsSourceAvailable
        {
            get => _isSourceAvailable;
            set => Set(ref _isSourceAvailable, value, nameof(IsSourceAvailable));
        }

        public string SourceID => ID;
        public string SourceImageIconName => string.Empty;
        public string SourceName => Name;
        public string SourceNameWithProperty => Name;
        public string SourceProperty => string.Empty; // Drawings are not attached to anything. No need to override Name.

        public bool IsFilterByText(string filterText)
        {
            // Matching is a case-insensitive substring search on the trimmed filter, so " floor "
            // matches "Floor 2". An empty Name never matches.
            return Name.HasValue() && Name.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        public System.Threading.Tasks.Task<ISerMarker> AddMarker(SerNewMarker newMarker) =>
            _serDrawing?.AddMarker(newMarker) ?? System.Threading.Tasks.Task.FromResult<ISerMarker>(null);

        public System.Threading.Tasks.Task<bool> Delete() => _serDrawing.DeleteAsync();

        public System.Threading.Tasks.Task<string> LoadImage(System.Threading.CancellationToken cancellationToken)
        {
            // Cancellation is only checked before starting; a cancelled call yields a null path.
            if (cancellationToken.IsCancellationRequested) return System.Threading.Tasks.Task.FromResult<string>(null);

            if (_serDrawing == null) throw new InvalidOperationException("Drawing has not been set.");

            // Without a last-modified time, the current time is used, so the cache key changes
            // every second.
            var lastmod = _serDrawing.LastModified ?? DateTime.Now;
            // The key has the form ID, then "-", then yyyyMMddHHmmss, so any change to the
            // drawing's modification time gives a new cache entry.
            return _fileCache.Retrieve(string.Format("{0}-{1:yyyyMMddHHmmss}", ID, lastmod), 
                            lastmod,
                            path => _serDrawing.DownloadImage(path), GetMimeType(ImageType));
        }

        /// <summary>
        /// Unlisted image types throw NotImplementedException. This happens in LoadImage before the
        /// cache is touched.
        /// </summary>
        private string GetMimeType(DrawingImageType drawingType)
        {
            switch (drawingType)
            {
                case DrawingImageType.ARCGmap:
                    return "application/x-esri-gdb";
                case DrawingImageType.JPG:
                    return "image/jpeg";
                case DrawingImageType.PNG:
                    return "image/png";
                case DrawingImageType.DWG:
                    return "image/x-dwg";
                default:
                    throw new NotImplementedException();
            }
        }

        public async System.Threading.Tasks.Task<bool> Save()
        {
            return (await _serDrawing.SaveAsync());
        }

        public async System.Threading.Tasks.Task Refresh()
        {
            await _serDrawing.Refresh();

            // Notify that this data has updated
            NotifyPropertyChanged(nameof(Name));
        }

        public System.Threading.Tasks.Task<IList<ISerMarker>> GetMarkers()
        {
            var cancellationToken = new System.Threading.CancellationTokenSource();

            // The predicate passed for each item returns true while the local token source is
            // uncancelled.
            return _serDrawing.GetMarkers((pd) => { return !cancellationToken.IsCancellationRequested; });
        }

    }
}
