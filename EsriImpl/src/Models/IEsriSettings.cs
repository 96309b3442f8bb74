/*
 * Read-only, change-notifying ArcGIS map settings: selection sketch mode, the scale used when
 * centering on a feature, label placement and colour, icon scale, background colour, and hover
 * thumbnails.
 */
using System.ComponentModel;
using System.Drawing;
using Esri.ArcGISRuntime.UI;

namespace EsriImpl.Models
{
    public interface IEsriSettings : INotifyPropertyChanged
    {
        SketchCreationMode SelectionMode { get; }
        double CenterOnAlarmScale { get; }
        string LabelPlacement { get; }
        Color LabelColor { get; }
        double IconScale { get; }
        Color MapBackgroundColor { get; }
        bool ShowThumbnailOnHover { get; }
    }
}
