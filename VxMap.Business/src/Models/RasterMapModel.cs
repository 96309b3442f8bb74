using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Common.IO;
using Common.Logging;
using DataTypes.Filtering;
using Dranetia.Serenity.Interfaces;
using EsriImpl.Models;
using Interfaces.Enums;
using VxMap.Business.Services;
using VxMap.VxAPI.Services;

namespace VxMap.Business.Models
{
    /// <summary>
    /// A drawing that is a plain image (raster or night-vision raster): the image comes from the server, and each
    /// marker of the drawing becomes a DevicePlacement over it. Filtering hides placements; nothing is queried.
    /// </summary>
    public class RasterMapModel : MapModel
    {
        private const string RedBorder = "_red_border";
        private readonly ISerDrawing _drawing;
        private readonly VxRepository _repository;
        private object _image;

        public RasterMapModel(ILogger logger, IFileIO fileIo, ISerDrawing drawing, VxRepository repository, IFeatureTooltipFactory tooltipFactory, IEsriSettings settings)
            : base(logger)
        {
            _drawing = drawing;
            _repository = repository;
            ID = drawing.ID;
            Name = drawing.Name;
            LastModified = drawing.LastModified ?? default(DateTime);
            Mode = MapModes.Image;
            Markers = new ObservableCollection<DevicePlacement>();
        }

        public ObservableCollection<DevicePlacement> Markers { get; }

        /// <summary>
        /// The drawing's image (an ImageSource) once Load has read it.
        /// </summary>
        public object Image
        {
            get => _image;
            private set => Set(ref _image, value);
        }

        public override async Task<bool> Load()
        {
            var data = await _repository.GetMapData(_drawing.ImageUri);
            if (data.Length == 0)
            {
                return false;
            }

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(data);
            image.EndInit();
            image.Freeze();
            Image = image;

            foreach (var marker in await _drawing.GetMarkers())
            {
                try
                {
                    var placement = await DevicePlacement.Create(marker);
                    if (placement != null)
                    {
                        Markers.Add(placement);
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(e);
                }
            }

            LayerModels.Add(new RasterMarkerLayer(Markers));
            return true;
        }

        /// <summary>
        /// Text matches the camera number or the name, ignoring case; ids match the resource id. With both, a
        /// placement must match both.
        /// </summary>
        public override Task<int> Filter(FeatureFilterExpression filter)
        {
            var text = filter.FilterInput ?? string.Empty;
            var ids = new HashSet<string>(filter.Ids ?? new string[0], StringComparer.OrdinalIgnoreCase);
            foreach (var placement in Markers)
            {
                var textMatches = Contains(placement.VxCameraNumber, text) || Contains(placement.ResourceName, text);
                var idMatches = placement.VxResourceId != null && ids.Contains(placement.VxResourceId);
                var matches = filter.FilterType == FilterType.IdsOnly ? idMatches
                    : filter.FilterType == FilterType.TextAndIds ? textMatches && idMatches
                    : textMatches;
                placement.IsFiltered = !matches;
            }

            return Task.FromResult(Markers.Count(m => !m.IsFiltered));
        }

        public override Task<int> GetTotalFeatures() => Task.FromResult(Markers.Count);

        public override Task<List<MapObjectInfo>> GetTappedObjectInfo(object obj)
        {
            var results = new List<MapObjectInfo>();
            if (obj is DevicePlacement placement)
            {
                var type = placement.MarkerType == "DataSource" ? MapFeatureType.DataSource
                    : placement.MarkerType == "Drawing" ? MapFeatureType.Drawing
                    : placement.MarkerType == "AccessPoint" ? MapFeatureType.AccessPoint
                    : placement.MarkerType == "AlarmInput" ? MapFeatureType.AlarmInput : MapFeatureType.Unknown;
                results.Add(new MapObjectInfo(type, placement.VxResourceId));
            }

            return Task.FromResult(results);
        }

        public override bool ContainsVxResource(string vxResourceId) => Markers.Any(m => m.VxResourceId == vxResourceId);

        public override Task UpdateVxResource(string vxResourceId, string iconName)
        {
            // The alarm manager marks an alarm by a "_red_border" icon name; a raster marker shows it by its alarm image.
            var blink = iconName.EndsWith(RedBorder);
            foreach (var placement in Markers.Where(m => m.VxResourceId == vxResourceId))
            {
                placement.BlinkAlarm = blink;
                placement.IconName = blink ? iconName.Substring(0, iconName.Length - RedBorder.Length) : iconName;
            }

            return Task.CompletedTask;
        }

        public override string GetIconName(string vxResourceId) =>
            Markers.FirstOrDefault(m => m.VxResourceId == vxResourceId)?.IconName ?? string.Empty;

        public override void Select(IEnumerable<DevicePlacement> placements)
        {
            var selected = placements.ToList();
            foreach (var placement in Markers)
            {
                placement.IsSelected = selected.Contains(placement);
            }
        }

        private static bool Contains(string value, string text) =>
            value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
