/*
 * Builds a unique-value renderer that picks a map marker image from three feature attributes: a
 * type, a selected flag and a subtype. Each image is built once, in the nested MarkerSymbols
 * class. It comes either from a packaged PNG or from a XAML DrawingImage in application resources,
 * rendered into PNG bytes. Every renderer instance registers these shared symbols against fixed
 * attribute combinations and rotates each marker by its Angle attribute. Any combination that is
 * not listed falls back to the unknown-marker image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Renderers
{
    public class MarkerRenderer : UniqueValueRenderer
    {        
        /// <summary>
        /// The static fields are created on first use, which is the first MarkerRenderer
        /// constructor, so Application.Current and its resources must exist by then. All renderer
        /// instances point at these same symbol objects.
        /// </summary>
        private static class MarkerSymbols
        {
            public static readonly Symbol FixedMarkerSymbol = GetSymbol("device-fixed-map-edit-32x32-status_a.png");
            public static readonly Symbol SelectedFixedMarkerSymbol = GetSymbol("device-fixed-map-edit-60x60-status_a.png");
            public static readonly Symbol PtzMarkerSymbol = GetSymbol("device-ptz-map-edit-32x32-status_a.png");
            public static readonly Symbol SelectedPtzMarkerSymbol = GetSymbol("device-ptz-map-edit-60x60-status_a.png");
            public static readonly Symbol ImmersiveMarkerSymbol = GetSymbol("device-pano360-map-edit-32x32-status_a.png");
            public static readonly Symbol SelectedImmersiveMarkerSymbol = GetSymbol("device-pano360-map-edit-60x60-status_a.png");
            public static readonly Symbol DrawingMarkerSymbol = GetSymbol("map-jump-line-black-24x24-status_a.png");
            /// <summary>
            /// The selected and unselected drawing markers use the same image file, so selection
            /// does not change their look.
            /// </summary>
            public static readonly Symbol SelectedDrawingMarkerSymbol = GetSymbol("map-jump-line-black-24x24-status_a.png");
            public static readonly Symbol UnknownMarkerSymbol = GetSymbol("device-unknown-map-32x32-mode3_a.png");
            public static readonly Symbol DeviceDoorSymbol = GetSymbol("device-door-closed-26x40-mode3_a.png");
            public static readonly Symbol AlarmInputSymbol = GetSymbol("device-alarm-34x34-b2.png");            
            public static readonly Symbol FireAlarmSymbol = GetRuntimeSymbol("DeviceFireAlarm34x42B2");
            public static readonly Symbol UnknownAlarmSymbol = GetRuntimeSymbol("DeviceAlarmUnknown34x34ModeB2");
            public static readonly Symbol DoorClosedSymbol = GetRuntimeSymbol("DeviceDoorClosed34x48A");
            public static readonly Symbol DoorReaderSymbol = GetRuntimeSymbol("DeviceDoorReaderClosed38x48A");
            public static readonly Symbol GateSymbol = GetRuntimeSymbol("DeviceGateClosed40x40A");
            public static readonly Symbol UnknownAccessPointSymbol = GetRuntimeSymbol("DeviceAccessUnknown34x48Mode3A");


            private static Symbol GetSymbol(string imageName)
            {
                // The image name is resolved relative to BASE_URI, so each symbol is loaded from
                // the application's packaged Images folder.
                var uri = new Uri(BASE_URI, imageName);
                var s = new PictureMarkerSymbol(uri);

                return s;
            }

            private static Symbol GetRuntimeSymbol(string key)
            {
                // The cast requires the resource under this key to be a DrawingImage. Freezing
                // makes it immutable so WPF can render it from any thread.
                var d = (DrawingImage)Application.Current.Resources[key];

                if (d.CanFreeze && !d.IsFrozen)
                {
                    d.Freeze();
                }

                // RuntimeImage takes encoded image bytes, so the vector drawing is rasterised once
                // here.
                return new PictureMarkerSymbol(new RuntimeImage(GetImageBuffer(d)));
            }

            private static byte[] GetImageBuffer(ImageSource imageSource)
            {
                var image = new Image { Source = imageSource };
                // Arrange gives the detached Image a layout size equal to its source, which lets
                // Render draw it without placing it in a visual tree.
                image.Arrange(new Rect(0, 0, imageSource.Width, imageSource.Height));
                
                // At 96 DPI one device-independent unit is one pixel. The casts truncate, so a
                // source 34.6 units wide gives a 34-pixel bitmap. Pbgra32 keeps the transparent
                // background.
                var rtb = new RenderTargetBitmap(
                    (int)imageSource.Width, (int)imageSource.Height, 96, 96, PixelFormats.Pbgra32);
                rtb.Render(image);
                
                // PNG encoding preserves the alpha channel in the bytes passed to RuntimeImage.
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                
                using (var stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// The trailing slash makes Uri combination append image names inside the Images folder
        /// instead of replacing its last segment.
        /// </summary>
        private static readonly Uri BASE_URI = new Uri("pack://application:,,,/Tabs/Maps/Renderers/Images/");



        public MarkerRenderer()
        {
            // The order of these three fields fixes the order of values in every AddSymbol list:
            // type, selected flag (0 or 1), then subtype.
            FieldNames.Add(MarkerFields.TypeField.Name);
            FieldNames.Add(MarkerFields.IsSelectedField.Name);
            FieldNames.Add(MarkerFields.SubTypeField.Name);
            // Arithmetic rotation measures the Angle attribute counter-clockwise from east.
            RotationType = RotationType.Arithmetic;
            RotationExpression = "[Angle]";

            // This symbol is used for any combination without an entry, such as a DataSource whose
            // subtype is not Fixed, Ptz or Immersive.
            DefaultSymbol = MarkerSymbols.UnknownMarkerSymbol;
            // For example, a feature with type DataSource, selected 1 and subtype Fixed gets the
            // selected fixed image on the next line.
            AddSymbol(MarkerSymbols.FixedMarkerSymbol, new List<object> { "DataSource", 0, "Fixed" });
            AddSymbol(MarkerSymbols.SelectedFixedMarkerSymbol, new List<object> { "DataSource", 1, "Fixed" });
            AddSymbol(MarkerSymbols.PtzMarkerSymbol, new List<object> { "DataSource", 0, "Ptz" });
            AddSymbol(MarkerSymbols.SelectedPtzMarkerSymbol, new List<object> { "DataSource", 1, "Ptz" });
            AddSymbol(MarkerSymbols.ImmersiveMarkerSymbol, new List<object> { "DataSource", 0, "Immersive" });
            AddSymbol(MarkerSymbols.SelectedImmersiveMarkerSymbol, new List<object> { "DataSource", 1, "Immersive" });
            AddSymbol(MarkerSymbols.DrawingMarkerSymbol, new List<object> { "Drawing", 0, "None" });
            AddSymbol(MarkerSymbols.SelectedDrawingMarkerSymbol, new List<object> { "Drawing", 1, "None" });
            // Alarm inputs and access points register the same symbol for 0 and for 1 (entries
            // below), so unlike the device markers they keep their look when selected.
            AddSymbol(MarkerSymbols.AlarmInputSymbol, new List<object> { "AlarmInput", 0, "ALARM" });
            AddSymbol(MarkerSymbols.FireAlarmSymbol, new List<object> { "AlarmInput", 0, "Fire" });
            AddSymbol(MarkerSymbols.UnknownAlarmSymbol, new List<object> { "AlarmInput", 0, "UnknownAlarmInput" });
            AddSymbol(MarkerSymbols.DoorClosedSymbol, new List<object> { "AccessPoint", 0, "Door" });
            AddSymbol(MarkerSymbols.DoorReaderSymbol, new List<object> { "AccessPoint", 0, "DoorWithReader" });
            AddSymbol(MarkerSymbols.GateSymbol, new List<object> { "AccessPoint", 0, "Gate" });
            AddSymbol(MarkerSymbols.UnknownAccessPointSymbol, new List<object> { "AccessPoint", 0, "UnknownAccessPoint" });
            AddSymbol(MarkerSymbols.AlarmInputSymbol, new List<object> { "AlarmInput", 1, "ALARM" });
            AddSymbol(MarkerSymbols.FireAlarmSymbol, new List<object> { "AlarmInput", 1, "Fire" });
            AddSymbol(MarkerSymbols.UnknownAlarmSymbol, new List<object> { "AlarmInput", 1, "UnknownAlarmInput" });
            AddSymbol(MarkerSymbols.DoorClosedSymbol, new List<object> { "AccessPoint", 1, "Door" });
            AddSymbol(MarkerSymbols.DoorReaderSymbol, new List<object> { "AccessPoint", 1, "DoorWithReader" });
            AddSymbol(MarkerSymbols.GateSymbol, new List<object> { "AccessPoint", 1, "Gate" });
            AddSymbol(MarkerSymbols.UnknownAccessPointSymbol, new List<object> { "AccessPoint", 1, "UnknownAccessPoint" });
        }


        /// <summary>
        /// Label and description stay empty, and the values must line up with FieldNames.
        /// </summary>
        private void AddSymbol(Symbol symbol, IEnumerable<object> values)
        {
            UniqueValues.Add(new UniqueValue("", "", symbol, values));
        }
    }
}
