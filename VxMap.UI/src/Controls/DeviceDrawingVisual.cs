/*
 * Draws one device placement as an icon on a map host visual, picking a cached image by the
 * placement's alarm state, icon name, blink flag and selection. The static constructor fills one
 * shared dictionary of icon entries from application resources, freezing each image, before any
 * instance exists. Each instance adds itself to the host's children and redraws itself when the
 * placement reports a change to selection, alarm, icon name or blink state. Drawing maps the
 * placement's normalized coordinate onto the host's actual size, rotates around that point and
 * cancels the host's scale, so the icon keeps a fixed on-screen size. A debug-only routine writes
 * every cached icon to PNG files in plain, selected and blink-alarm states.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using VxMap.UI.Converters;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DataTypes.Constants;
using VxMap.Business;
using Dranetia.Phoenix.Common.Logging;

namespace VxMap.UI.Controls {
    public class DeviceDrawingVisual : DrawingVisual {
        private readonly VisualHost _host;
        private readonly RotateTransform _rotateTransform;
        private readonly ScaleTransform _scaleTransform;
        private readonly TransformGroup _transform;
        /// <summary>
        /// Shared by every instance and filled only by the static constructor through LoadImage.
        /// Because LoadImage uses Dictionary.Add, registering the same key twice throws inside the
        /// type initializer. Draw reads entries with the indexer, so an IconName that is not one of
        /// these keys throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, IconImageInfo> Images = new Dictionary<string, IconImageInfo>();
        /// <summary>
        /// This is read from application resources when the type initializes, so
        /// Application.Current must exist by then. The "as" cast yields null if the resource is
        /// missing or is not a Brush.
        /// </summary>
        private static readonly Brush SELECTION_BRUSH = Application.Current.Resources["ColorActiveABrush"] as Brush;
        /// <summary>
        /// Added on each side of the icon size to get the selection ellipse radii or the selection
        /// rectangle. TestAllIcons pads its bitmaps by the same 4 units per side.
        /// </summary>
        private const double SELECTION_BORDER_SIZE = 4.0;

        /// <summary>
        /// Every entry must be registered here, because Draw only looks keys up and never adds
        /// them. Camera and drawing entries pass null for the selected image, so selection keeps
        /// the normal image and adds a border. They all use the generic alert image for blinking.
        /// </summary>
        static DeviceDrawingVisual() {
            // Device default icons
            LoadImage("FIXED", "DeviceFixedMap32x32Mode2AImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);
            LoadImage(CameraIconNames.CAMERA_TYPE_FIXED_OFFLINE, "DeviceFixedMapOffline32x32Mode2AImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);
            LoadImage("IMMERSIVE", "DevicePano360Map32x32AImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);
            LoadImage(CameraIconNames.CAMERA_TYPE_IMMERSIVE_OFFLINE, "DevicePano360MapOffline32x32AImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);
            LoadImage("PTZ", "DevicePtzMap32x32Mode1AImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);
            LoadImage(CameraIconNames.CAMERA_TYPE_PTZ_LOCKED, "DevicePtzLockMap32x32Mode1AImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);
            LoadImage(CameraIconNames.CAMERA_TYPE_PTZ_OFFLINE, "DevicePtzMapOffline32x32Mode1AImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);
            LoadImage("DRAWING", "MapJumpLineBlack24x24ActstatAImage", null, "Alarm32x32AlertAImage", 24, 24, SelectedBorderType.Rectangle);

            // Device placement icons
            LoadImage("ALARMED", "Alarm32x32AlertAImage", null, "Alarm32x32AlertAImage", 32, 32, SelectedBorderType.Ellipse);

            // Door, gate and alarm-input entries have their own selected and alert images and use
            // SelectedBorderType.None. For these, selection is shown only by swapping the image,
            // with no border drawn behind it.
            LoadImage(DoorIconNames.DOOR_CLOSED, "DeviceDoorClosed34x48A", "DeviceDoorClosedSelect34x48A", "DeviceDoorClosedAlert34x48A", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_OPEN, "DeviceDoorOpen34x48A", "DeviceDoorOpenSelect34x48A", "DeviceDoorOpenAlert34x48A", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_FAULT, "DeviceDoorFault34x48AlertC1", "DeviceDoorFaultSelect34x48AlertC1", "DeviceDoorFaultAlert34x48AlertC1", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_FORCED, "DeviceDoorForced34x48AlertC1", "DeviceDoorForcedSelect34x48AlertC1", "DeviceDoorForcedAlert34x48AlertC1", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_LOCKED, "DeviceDoorLocked34x48A", "DeviceDoorLockedSelect34x48A", "DeviceDoorLockedAlert34x48A", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_UNLOCKED, "DeviceDoorUnlocked34x48A", "DeviceDoorUnlockedSelect34x48A", "DeviceDoorUnlockedAlert34x48A", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_PROPPED, "DeviceDoorPropped34x48Mode3A", "DeviceDoorProppedSelect34x48Mode3A", "DeviceDoorProppedAlert34x48Mode3A", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_UNKNOWN, "DeviceDoorUnknown34x48Mode3A", "DeviceDoorUnknownSelect34x48Mode3A", "DeviceDoorUnknownAlert34x48Mode3A", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_OFFLINE, "DeviceDoorOffline34x48A", "DeviceDoorOfflineSelect34x48A", "DeviceDoorOfflineAlert34x48A", 34, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_CLOSED, "DeviceDoorReaderClosed38x48A", "DeviceDoorReaderClosedSelect38x48A", "DeviceDoorReaderClosedAlert38x48A", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_OPEN, "DeviceDoorReaderOpen38x48A", "DeviceDoorReaderOpenSelect38x48A", "DeviceDoorReaderOpenAlert38x48A", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_FAULT, "DeviceDoorReaderFault38x48AlertC1", "DeviceDoorReaderFaultSelect38x48AlertC1", "DeviceDoorReaderFaultAlarm38x48AlertC1", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_FORCED, "DeviceDoorReaderForced38x48AlertC1", "DeviceDoorReaderForcedSelect38x48AlertC1", "DeviceDoorReaderForcedAlarm38x48AlertC1", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_LOCKED, "DeviceDoorReaderLocked38x48A", "DeviceDoorReaderLockedSelect38x48A", "DeviceDoorReaderLockedAlert38x48A", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_UNLOCKED, "DeviceDoorReaderUnlocked38x48A", "DeviceDoorReaderUnlockedSelect38x48A", "DeviceDoorReaderUnlockedAlert38x48A", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_PROPPED, "DeviceDoorReaderPropped38x48Mode3A", "DeviceDoorReaderProppedSelect38x48Mode3A", "DeviceDoorReaderProppedAlert38x48Mode3A", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_UNKNOWN, "DeviceDoorReaderUnknown38x48Mode3A", "DeviceDoorReaderUnknownSelect38x48Mode3A", "DeviceDoorReaderUnknownAlert38x48Mode3A", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.DOOR_READER_OFFLINE, "DeviceDoorReaderOffline38x48A", "DeviceDoorReaderOfflineSelect38x48A", "DeviceDoorReaderOfflineAlert38x48A", 38, 48, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_CLOSED, "DeviceGateClosed40x40A", "DeviceGateClosedSelect40x40A", "DeviceGateClosedAlert40x40A", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_OPEN, "DeviceGateOpen40x40A", "DeviceGateOpenSelect40x40A", "DeviceGateOpenAlert40x40A", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_FAULT, "DeviceGateFault40x40AlertC1", "DeviceGateFaultSelect40x40AlertC1", "DeviceGateFaultAlert40x40AlertC1", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_FORCED, "DeviceGateForced40x40AlertC1", "DeviceGateForcedSelect40x40AlertC1", "DeviceGateForcedAlert40x40AlertC1", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_LOCKED, "DeviceGateLocked40x40A", "DeviceGateLockedSelect40x40A", "DeviceGateLockedAlert40x40A", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_UNLOCKED, "DeviceGateUnlocked40x40A", "DeviceGateUnlockedSelect40x40A", "DeviceGateUnlockedAlert40x40A", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_PROPPED, "DeviceGatePropped40x40Mode3A", "DeviceGateProppedSelect40x40A", "DeviceGateProppedAlert40x40A", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_UNKNOWN, "DeviceGateUnknown40x40Mode3A", "DeviceGateUnknownSelect40x40Mode3A", "DeviceGateUnknownAlert40x40Mode3A", 40, 40, SelectedBorderType.None);
            LoadImage(DoorIconNames.GATE_OFFLINE, "DeviceGateOffline40x40A", "DeviceGateOfflineSelect40x40A", "DeviceGateOfflineAlert40x40A", 40, 40, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.ALARM_INPUT_INACTIVE, "DeviceAlarm34x34B2", "DeviceAlarmSelect34x34B2", "DeviceAlarmAlert34x34B2", 34, 34, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.ALARM_INPUT_ACTIVE, "DeviceAlarm34x34AlertC1", "DeviceAlarmSelect34x34AlertC1", "DeviceAlarmAlert34x34AlertC1", 34, 34, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.ALARM_INPUT_OFFLINE, "DeviceAlarmOffline34x34B2", "DeviceAlarmOfflineSelect34x34B2", "DeviceAlarmOfflineAlert34x34B2", 34, 34, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.FIRE_ALARM_INPUT_INACTIVE, "DeviceFireAlarm34x42B2", "DeviceFireAlarmSelect34x42B2", "DeviceFireAlarmAlert34x42B2", 34, 42, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.FIRE_ALARM_INPUT_ACTIVE, "DeviceFireAlarm34x42AlertC1", "DeviceFireAlarmSelect34x42AlertC1", "DeviceFireAlarmAlert34x42AlertC1", 34, 42, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.FIRE_ALARM_INPUT_OFFLINE, "DeviceFireAlarmOffline34x42B2", "DeviceFireAlarmOfflineSelect34x42B2", "DeviceFireAlarmOfflineAlert34x42B2", 34, 42, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.UNKNOWN_ALARM_INPUT_INACTIVE, "DeviceAlarmUnknown34x34B2", "DeviceAlarmUnknownSelect34x34B2", "DeviceAlarmUnknownAlert34x34B2", 34, 34, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.UNKNOWN_ALARM_INPUT_ACTIVE, "DeviceAlarmUnknown34x34AlertC1", "DeviceAlarmUnknownSelect34x34AlertC1", "DeviceAlarmUnknownAlert34x34AlertC1", 34, 34, SelectedBorderType.None);
            LoadImage(AlarmInputIconNames.UNKNOWN_ALARM_INPUT_OFFLINE, "DeviceAlarmUnknownOffline34x34B2", "DeviceAlarmUnknownOfflineSelect34x34B2", "DeviceAlarmUnknownOfflineAlert34x34B2", 34, 34, SelectedBorderType.None);
        }

        /// <summary>
        /// The visual joins the host's children right away but draws nothing until Draw is called.
        /// The PropertyChanged subscription means later changes redraw it without outside help.
        /// </summary>
        public DeviceDrawingVisual(VisualHost host, DevicePlacement device) {
            _host = host;
            _host.Children.Add(this);
            DevicePlacement = device;
            DevicePlacement.PropertyChanged += DevicePlacement_PropertyChanged;

            _rotateTransform = new RotateTransform();
            _scaleTransform = new ScaleTransform();
            _transform = new TransformGroup();
            // Rotation is added first and scaling second. Both are centered on the device
            // position, and Draw sets those centers before every render.
            _transform.Children.Add(_rotateTransform);
            _transform.Children.Add(_scaleTransform);
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are left out of builds that lack
        /// the DEBUG symbol. Each key is visited three times, with j = 0, 1 and 2, giving the
        /// plain, selected and blink-alarm states.
        /// </summary>
        [Conditional("DEBUG")]
        public static void TestAllIcons() {
            int i = 0;
            int j = 0;
            List<string> keys = Images.Keys.ToList();
            while (i <= Images.Count - 1) {
                IconImageInfo imageInfo = Images[keys[i]];

                // The device's icon name is the dictionary key itself, so Draw resolves back to
                // this same entry.
                var device = new DevicePlacement(new Point(0.0, 0.0), "", "", imageInfo.ImageKey, "", 0.0, "", null) {
                    IsSelected = (j == 1),
                    BlinkAlarm = (j == 2)
                };

                // The 8 extra units leave 4 on each side, matching SELECTION_BORDER_SIZE, so
                // selection borders are not clipped. For example, a 34x48 door gives a 42x56
                // bitmap centered at (21,28).
                int width = imageInfo.ImageWidth + 8;
                int height = imageInfo.ImageHeight + 8;

                // Create the visual object that will produce the image for image
                var visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen()) {
                    // A null transform group skips PushTransform and Pop, so the icon is drawn
                    // unrotated and unscaled.
                    Draw(dc, device, new Point(width / 2, height / 2), null);
                    dc.Close();
                }

                // Render the image into a visual brush
                var renderer = new RenderTargetBitmap(width, height, 96.0, 96.0, PixelFormats.Pbgra32);
                renderer.Render(visual);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderer));

                // Save image as PNG
                string newImageName = "";
                if (device.IsSelected) {
                    newImageName = "_Selected";
                } else if (device.IsAlarmed) {
                    newImageName = "_Alarm";
                } else if (device.BlinkAlarm) {
                    newImageName = "_BlinkAlarm";
                }
                // An example file name is "03_<resource key>_Selected.png" for the fourth key in
                // its selected pass. The three passes get distinct suffixes, so they produce three
                // separate files.
                FileInfo file = new FileInfo($@"C:\Temp\VxMaps\{i.ToString("00")}_{imageInfo.NormalImageResourceKey}{newImageName}.png");
                if (!file.Directory.Exists) {
                    file.Directory.Create();
                }
                using (var stream = File.Open(file.FullName, FileMode.Create)) {
                    encoder.Save(stream);
                }

                // j runs 0, 1, 2, then resets, and only then does i move to the next key.
                if (++j > 2) {
                    i++;
                    j = 0;
                }
            }
        }

        /// <summary>
        /// A selection change redraws with forceSelected, which skips the blink-alarm image.
        /// Deselecting does this too, so a blinking device shows its normal image until the next
        /// alarm, icon or blink change. Changes to other properties, such as coordinate or
        /// rotation, do not redraw here.
        /// </summary>
        private void DevicePlacement_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(DevicePlacement.IsSelected)) {
                Draw(true);
            } else if (e.PropertyName == nameof(DevicePlacement.IsAlarmed) ||
                        e.PropertyName == nameof(DevicePlacement.IconName) ||
                        e.PropertyName == nameof(DevicePlacement.BlinkAlarm)) {
                Draw();
            }
        }

        public string Id => DevicePlacement.Id;

        public DevicePlacement DevicePlacement { get; }

        /// <summary>
        /// RenderOpen replaces this visual's previous content. For example, with a host of 800x600
        /// and Coordinate (0.25, 0.5), the center is (200, 300). If the host scale is 2, the local
        /// scale becomes 0.5 around that center, so a 32-unit icon still shows 32 units after the
        /// host doubles it.
        /// </summary>
        public void Draw(bool forceSelected = false) {
            using (DrawingContext dc = RenderOpen()) {
                Point devicePosition = NormalizedToRelativePoint(DevicePlacement.Coordinate);

                // ((LOCAL->XY) * (SCALE TO HOST) * ((HOST->XY) * (HOST SCALE) * (HOST->LOCAL) * (DEVICE ROTATE)) * (INVERSE SCALE TO HOST)) = DEVICE
                _rotateTransform.Angle = -1d * DevicePlacement.Rotation;
                _rotateTransform.CenterX = devicePosition.X;
                _rotateTransform.CenterY = devicePosition.Y;
                _scaleTransform.CenterX = devicePosition.X;
                _scaleTransform.CenterY = devicePosition.Y;
                // The host's scale must be nonzero, or these reciprocals become infinite.
                _scaleTransform.ScaleX = 1/_host.ScaleTransform.ScaleX;
                _scaleTransform.ScaleY = 1/_host.ScaleTransform.ScaleY;

                // render device
                Draw(dc, DevicePlacement, devicePosition, _transform, forceSelected);
            }
        }

        /// <summary>
        /// Alarm state takes precedence over IconName when choosing the entry. After that, a blink
        /// alarm draws only the alarm image unless forceSelected is set. Otherwise a selected
        /// device gets its border, then its selected or normal image.
        /// </summary>
        private static void Draw(DrawingContext dc, DevicePlacement devicePlacement, Point centerLocation, TransformGroup transformGroup, bool forceSelected = false) {
            string imageKey;
            if (devicePlacement.IsAlarmed) {
                imageKey = "ALARMED";
            } else {
                imageKey = !string.IsNullOrWhiteSpace(devicePlacement.IconName) ? devicePlacement.IconName : "FIXED";
            }
            IconImageInfo imageInfo = Images[imageKey];

            Size imageSize = new Size(imageInfo.ImageWidth, imageInfo.ImageHeight);
            // The image rectangle is centered on centerLocation. For example, a 34x48 icon at
            // (200, 300) gets a top-left of (183, 276).
            Point topLeft = new Point(centerLocation.X - (imageSize.Width / 2), centerLocation.Y - (imageSize.Height / 2));
            Rect rect = new Rect(topLeft, imageSize);

            // Draw the image
            if (transformGroup != null) {
                // The transform is pushed before the try block and popped in finally, so the
                // context's push/pop stack stays balanced even if a draw call throws.
                dc.PushTransform(transformGroup);
            }

            try {

                // If the alarm image resource was missing, AlarmImage is null and drawing falls
                // through to the selected or normal image.
                if (!forceSelected && devicePlacement.BlinkAlarm && imageInfo.AlarmImage != null) {
                    // Draw the alarm image (no selecting allowed)
                    dc.DrawImage(imageInfo.AlarmImage, rect);
                } else {
                    if (devicePlacement.IsSelected) {
                        // Draw the selection border
                        if (imageInfo.SelectedBorderType == SelectedBorderType.Ellipse) {
                            // The filled ellipse is drawn first, so the image covers it and only a
                            // ring shows. A 32x32 icon gets radii of 20 by 20.
                            dc.DrawEllipse(SELECTION_BRUSH, null, centerLocation, imageSize.Width / 2d + SELECTION_BORDER_SIZE, imageSize.Height / 2d + SELECTION_BORDER_SIZE);
                        } else if (imageInfo.SelectedBorderType == SelectedBorderType.Rectangle) {
                            // The rectangle grows 4 units on each side. A 24x24 rect at (x, y)
                            // becomes 32x32 at (x-4, y-4).
                            Rect rectangle = new Rect(rect.X - SELECTION_BORDER_SIZE, rect.Y - SELECTION_BORDER_SIZE, rect.Width + (SELECTION_BORDER_SIZE * 2), rect.Height + (SELECTION_BORDER_SIZE * 2));
                            dc.DrawRectangle(SELECTION_BRUSH, null, rectangle);
                        }
                        // If there is no selected image, use the regular image
                        dc.DrawImage(imageInfo.SelectedImage ?? imageInfo.NormalImage, rect);
                    } else {
                        dc.DrawImage(imageInfo.NormalImage, rect);
                    }
                }
            } finally {
                if (transformGroup != null) {
                    dc.Pop();
                }
            }
        }

        /// <summary>
        /// This returns true when the mapped point lies within 0 to ActualWidth and 0 to
        /// ActualHeight, with the edges counted as inside.
        /// </summary>
        private bool IsInBounds(DevicePlacement deviceLocation) {
            Point devicePosition = NormalizedToRelativePoint(deviceLocation.Coordinate);
            double left = devicePosition.X;
            double top = devicePosition.Y;
            if (left < 0 || top < 0 || left > _host.ActualWidth || top > _host.ActualHeight) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The coordinates are normalized to the host's size, so (0,0) maps to the host's top-left
        /// and (1,1) to its bottom-right. Values outside 0 to 1 land outside the host. Before
        /// layout, when ActualWidth and ActualHeight are 0, every point maps to the origin.
        /// </summary>
        public Point NormalizedToRelativePoint(Point normalizedPoint) {
            double left = normalizedPoint.X * _host.ActualWidth;
            double top = normalizedPoint.Y * _host.ActualHeight;
            return new Point(left, top);
        }

        /// <summary>
        /// dictKey becomes both the entry's ImageKey and its dictionary key. A missing resource
        /// leaves the matching image null instead of failing.
        /// </summary>
        private static void LoadImage(string dictKey, string normalImageResourceKey, string selectedImageResourceKey, string alarmImageResourceKey, int imageWidth, int imageHeight, SelectedBorderType selectedBorderType) {
            IconImageInfo imageInfo = new IconImageInfo {
                NormalImage = GetImage(normalImageResourceKey),
                SelectedImage = GetImage(selectedImageResourceKey),
                AlarmImage = GetImage(alarmImageResourceKey),
                ImageWidth = imageWidth,
                ImageHeight = imageHeight,
                SelectedBorderType = selectedBorderType,
                ImageKey = dictKey,
                NormalImageResourceKey = normalImageResourceKey
            };
            Images.Add(imageInfo.ImageKey, imageInfo);
        }

        /// <summary>
        /// A null or empty key returns null without a resource lookup, which is how camera entries
        /// get no selected image. A resource that is not an ImageSource makes the cast throw.
        /// Freezing makes each shared image read-only, so every instance can reuse one copy.
        /// </summary>
        private static ImageSource GetImage(string resourceKey) {
            if (string.IsNullOrEmpty(resourceKey)) {
                return null;
            }
            var imageSource = (ImageSource)Application.Current.Resources[resourceKey];
            if (imageSource == null) {
                Log.Warn($"Image \"{resourceKey}\" not found.");
                return null;
            }
            if (imageSource.CanFreeze && !imageSource.IsFrozen) {
                imageSource.Freeze();
            }
            return imageSource;
        }

    }

    /// <summary>
    /// This is a value type, so Images[key] returns a copy; changing that copy does not change the
    /// stored entry.
    /// </summary>
    internal struct IconImageInfo {
        public ImageSource NormalImage { get; set; }
        public ImageSource SelectedImage { get; set; }
        public ImageSource AlarmImage { get; set; }
        /// <summary>
        /// ImageWidth and ImageHeight set the drawn size in device-independent units, and DrawImage
        /// stretches the image to fit it whatever its own pixel size.
        /// </summary>
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public SelectedBorderType SelectedBorderType { get; set; }
        public string ImageKey { get; set; }
        public string NormalImageResourceKey { get; set; }
    }
}
