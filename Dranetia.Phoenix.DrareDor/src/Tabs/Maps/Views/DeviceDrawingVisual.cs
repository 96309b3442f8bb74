/*
 * Draws one device placement as an icon on a WPF VisualHost and keeps it in step with the
 * placement. A static table of frozen DrawingImage resources, keyed by device type or subtype, is
 * shared by all instances. Draw renders the icon and attaches the visual to the host once. After
 * that, placement PropertyChanged events redraw on status, rotation or position changes, and a
 * status with the Removed flag blanks and detaches the visual. Positions are 0–1 fractions scaled
 * to the host's current size, and icon size is divided by the ScaleTransform factors.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    public class DeviceDrawingVisual : DrawingVisual
    {
        private readonly VisualHost _host;
        private readonly DevicePlacement _device;
        private readonly ScaleTransform _scaleTransform;
        private readonly RotateTransform _rotateTransform;
        /// <summary>
        /// _hasDrawn blocks change handling until the first Draw; _isAdded stops the visual being
        /// added to the host twice.
        /// </summary>
        private bool _hasDrawn, _isAdded;

        private static readonly Dictionary<string, DrawingImage> Images = new Dictionary<string, DrawingImage>();

        /// <summary>
        /// A missing resource key makes LoadImage throw on the null image, and a repeated type key
        /// makes Add throw. Either fails the type initializer, and every later use of the class
        /// then throws TypeInitializationException.
        /// </summary>
        static DeviceDrawingVisual()
        {
            LoadImage("EditMapFixedCamera", "Fixed");
            LoadImage("EditMapPano360", "Immersive");
            LoadImage("EditMapPtzCamera", "Ptz");
            LoadImage("EditMapDrawing", "Drawing");
            LoadImage("EditMapUnknown", "Unknown");
            // List of all valid device subtypes, when the MediaGateway returns a placement there is a serialized combination of the VxDeviceType and subtype as the deviceType. (e.g. CAMERAS-Ptz)
            LoadImage("DeviceDoorClosed", "AccessPoint");
            LoadImage("DeviceAlarm34x34B2", "ALARM");
            LoadImage("DeviceFireAlarm34x42B2", "Fire");
            LoadImage("DeviceAlarmUnknown34x34ModeB2", "UnknownAlarmInput");
            LoadImage("DeviceDoorClosed34x48A", "Door");
            LoadImage("DeviceDoorReaderClosed38x48A", "DoorWithReader");
            LoadImage("DeviceGateClosed40x40A", "Gate");
            LoadImage("DeviceAccessUnknown34x48Mode3A", "UnknownAccessPoint");
        }

        public DeviceDrawingVisual(VisualHost host, DevicePlacement device, ScaleTransform scaleTransform)
        {
            _host = host;
            _device = device;
            _scaleTransform = scaleTransform;
            _rotateTransform = new RotateTransform();

            device.PropertyChanged += Device_PropertyChanged;

            // Rotation is the visual's own Transform; Update moves its center to the icon's point
            // on every redraw.
            Transform = _rotateTransform;
        }

        private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes arriving before the first Draw are ignored; Draw renders the current state
            // anyway.
            if (!_hasDrawn)
            {
                return;
            }

            // Other properties, such as VxSubType, cause no redraw until one of these three
            // changes.
            switch (e.PropertyName)
            {
                case nameof(DevicePlacement.Status):
                    // Removed wins over any other flags set with it, so Updated|Removed removes
                    // the icon.
                    if (_device.Status.HasFlag(DevicePlacementStatus.Removed))
                    {
                        Remove();
                    }
                    else
                    {
                        Update();
                    }
                    break;
                case nameof(DevicePlacement.Rotation):
                    Update();
                    break;
                case nameof(DevicePlacement.NativeCoordinate):
                    Update();
                    break;
            }
        }

        public string Id => _device.Id;

        /// <summary>
        /// Repeated calls redraw each time but add the visual to the host only once.
        /// </summary>
        public void Draw()
        {
            Update();

            if (!_isAdded)
            {
                _host.Children.Add(this);
                _isAdded = true;
            }

            _hasDrawn = true;
        }

        private void Remove()
        {
            // Opening and closing the context with nothing drawn clears the visual's content.
            using (RenderOpen())
            {
                if (Parent != null)
                {
                    _host.Children.Remove(this);
                    _isAdded = false;
                }
            }
        }

        private void Update()
        {
            using (DrawingContext dc = RenderOpen())
            {
                Point relativePoint = NormalizedToRelativeLocation(_device.NativeCoordinate);
               // The subtype is the key when it passes HasValue, otherwise the device type. A key
               // with no entry falls back to Unknown, and a null key makes ContainsKey throw.
               var image = Images["Unknown"];
                string imageKey = _device.VxSubType.HasValue() ? _device.VxSubType : _device.VxDeviceType;
                if (Images.ContainsKey(imageKey))
                {
                    image = Images[imageKey];
                }

                dc.DrawImage(image, GetBoundingBox(_scaleTransform, image, relativePoint));

                _rotateTransform.CenterX = relativePoint.X;
                _rotateTransform.CenterY = relativePoint.Y;
                // The center is the icon's point, so the icon turns in place rather than around
                // the host origin.
                _rotateTransform.Angle = _device.Rotation * -1; // invert because PTZ cam sends invert coordinates
            }
        }

        /// <summary>
        /// Centers the image on the point. A 34×34 image with ScaleX and ScaleY of 2 becomes 17×17,
        /// and at (100,50) it spans (91.5,41.5) to (108.5,58.5).
        /// </summary>
        private Rect GetBoundingBox(ScaleTransform scaleTransform, DrawingImage image, Point normalizedPoint)
        {
            double width = image.Width / scaleTransform.ScaleX;
            double height = image.Height / scaleTransform.ScaleY;
            Size size = new Size(width, height);

            return new Rect(new Point(normalizedPoint.X - width / 2, normalizedPoint.Y - height / 2), size);
        }

        /// <summary>
        /// Reads the host size at draw time: (0.5,0.25) on an 800×600 host gives (400,150). Before
        /// layout both sizes are 0, and a later resize moves nothing until the next Update.
        /// </summary>
        private Point NormalizedToRelativeLocation(Point normalizedPoint)
        {
            double x = normalizedPoint.X * _host.ActualWidth;
            double y = normalizedPoint.Y * _host.ActualHeight;

            return new Point(x, y);
        }

        private static void LoadImage(string key, string type)
        {
            // Frozen images can be shared across instances and drawn without change tracking.
            DrawingImage image = (DrawingImage)Application.Current.Resources[key];
            if (image.CanFreeze && !image.IsFrozen)
            {
                image.Freeze();
            }
            Images.Add(type, image);
        }
    }
}
