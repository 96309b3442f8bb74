using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.Maps.Models
{
    /// <summary>
    /// The server calls on one drawing: rename, new image, delete, and adding, moving and deleting its markers. The
    /// file cache keeps the drawing's downloaded image.
    /// </summary>
    public class DrawingActions : IDrawingActions
    {
        private readonly ISerDrawing _drawing;

        public DrawingActions(ISerDrawing drawing, FileCache fileCache)
        {
            _drawing = drawing ?? throw new ArgumentNullException(nameof(drawing));
            FileCache = fileCache;
        }

        public FileCache FileCache { get; }

        public async Task<bool> UpdateDrawingName(string name)
        {
            _drawing.Name = name;
            return await _drawing.SaveAsync();
        }

        public async Task<bool> SetImage(string filePath, DrawingImageType imageType)
        {
            return await _drawing.SetImage(filePath, imageType) != null;
        }

        public Task<bool> Delete() => _drawing.DeleteAsync();

        public async Task<IList<MapMarkerModel>> GetMarkers()
        {
            var models = new List<MapMarkerModel>();
            foreach (var serMarker in await _drawing.GetMarkers() ?? new List<ISerMarker>())
            {
                models.Add(await serMarker.ToMapMarkerModel());
            }
            return models;
        }

        public async Task<bool> AddMarker(MapMarkerModel marker)
        {
            var related = marker.RelatedResourceModel;
            var newMarker = new SerNewMarker((float)marker.Location.X, (float)marker.Location.Y, (float)marker.Angle, related?.Name, related?.Number)
            {
                ResourceRef = related == null ? null : new SerResourceRef(related.Id, related.ResourceType.ToSerResourceTypeString())
            };
            var added = await _drawing.AddMarker(newMarker);
            if (added == null)
            {
                return false;
            }
            marker.Id = added.Id;
            return true;
        }

        public async Task<bool> UpdateMarker(MapMarkerModel marker)
        {
            var serMarker = await FindMarker(marker.Id);
            if (serMarker == null)
            {
                return false;
            }
            serMarker.X = marker.Location.X;
            serMarker.Y = marker.Location.Y;
            serMarker.Direction = (int)Math.Round(marker.Angle);
            return await serMarker.SaveAsync();
        }

        public async Task<bool> DeleteMarker(MapMarkerModel marker)
        {
            var serMarker = await FindMarker(marker.Id);
            return serMarker != null && await serMarker.DeleteAsync();
        }

        public void PopulateDefaultSettings(ISerMapSettings settings)
        {
            if (_drawing.MapSettings != null)
            {
                settings.CameraNumberColor = _drawing.MapSettings.CameraNumberColor;
            }
        }

        public async Task UpdateDefaultSettings(ISerMapSettings settings)
        {
            _drawing.MapSettings = settings;
            if (!await _drawing.SaveAsync())
            {
                Log.Error("Failed to save the map settings of " + _drawing.Name);
            }
        }

        private async Task<ISerMarker> FindMarker(string id)
        {
            var markers = await _drawing.GetMarkers();
            return markers?.FirstOrDefault(m => m.Id == id);
        }
    }
}
