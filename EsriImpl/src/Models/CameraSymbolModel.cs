/*
 * Builds a set of camera marker symbols from embedded bitmaps: one symbol per camera kind and
 * status, plus a drawing symbol and an invisible fill. Every symbol is created once in the
 * constructor through the base class's InitializeSymbol and exposed as a read-only property.
 * VxEsriMap takes this instance from its RendererFactory and hands it to each
 * GraphicCameraFeature. The variants match the icon names CameraFeature assigns per kind: PTZ has
 * locked and alarmed-locked variants, fixed and immersive have only alarm and offline variants,
 * and unknown has only an alarm variant.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using EsriImpl.Models;
using EsriImpl.Resources;
using Framework.Models.Interfaces;
using Interfaces;
using System.Drawing;
using VxMap.API.Util;

namespace EsriImpl.Models
{
    internal class CameraSymbolModel : FeatureSymbolModel
    {
        public CameraSymbolModel()
        {
            // InitializeSymbol returns null for a null bitmap, so a missing image resource leaves
            // its property null rather than throwing.
            PtzSymbol = InitializeSymbol(Images.ptz);
            PtzAlarmSymbol = InitializeSymbol(Images.ptz_alarm);
            PtzLockedSymbol = InitializeSymbol(Images.ptz_locked);
            PtzAlarmLockedSymbol = InitializeSymbol(Images.ptz_alarm_locked);
            PtzOfflineSymbol = InitializeSymbol(Images.ptz_offline);

            FixedSymbol = InitializeSymbol(Images._fixed);
            FixedAlarmSymbol = InitializeSymbol(Images.fixed_alarm);
            FixedOfflineSymbol = InitializeSymbol(Images.fixed_offline);

            ImmersiveSymbol = InitializeSymbol(Images.immersive);
            ImmersiveAlarmSymbol = InitializeSymbol(Images.immersive_alarm);
            ImmersiveOfflineSymbol = InitializeSymbol(Images.immersive_offline);

            UnknownSymbol = InitializeSymbol(Images.unknown);
            UnknownAlarmSymbol = InitializeSymbol(Images.unknown_alarm);

            DrawingSymbol = InitializeSymbol(Images.drawing);

            // Both the fill and the outline use the null style, a transparent color and zero
            // width, so a geometry drawn with this symbol shows nothing.
            Invisible = new SimpleFillSymbol(SimpleFillSymbolStyle.Null, Color.Transparent,
                new SimpleLineSymbol(SimpleLineSymbolStyle.Null, Color.Transparent, 0.0));
        }

        public PictureMarkerSymbol PtzSymbol { get; }
        public PictureMarkerSymbol PtzAlarmSymbol { get; }
        public PictureMarkerSymbol PtzLockedSymbol { get; }
        public PictureMarkerSymbol PtzAlarmLockedSymbol { get; }
        public PictureMarkerSymbol PtzOfflineSymbol { get; }
        public PictureMarkerSymbol FixedSymbol { get; }
        public PictureMarkerSymbol FixedAlarmSymbol { get; }
        public PictureMarkerSymbol FixedOfflineSymbol { get; }
        public PictureMarkerSymbol ImmersiveSymbol { get; }
        public PictureMarkerSymbol ImmersiveAlarmSymbol { get; }
        public PictureMarkerSymbol ImmersiveOfflineSymbol { get; }
        public PictureMarkerSymbol UnknownSymbol { get; }
        public PictureMarkerSymbol UnknownAlarmSymbol { get; }
        public PictureMarkerSymbol DrawingSymbol { get; }
        public SimpleFillSymbol Invisible { get; }
    }
}
