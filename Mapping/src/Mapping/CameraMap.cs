/*
 * Shows cameras in a list box whose items are CameraItem containers, each bound to one shared
 * scale transform that counteracts the map zoom so icons keep a controlled size. Assigning
 * ContentScale stores the control in the static cameraMap and the zoom as a whole percentage in
 * scaledValue. A dispatcher timer started by the static constructor compares that percentage with
 * the view model's LastAdjustedZoomLevel at intervals. When the zoom moved far enough or crossed
 * an icon size level, ApplyInverseToCameras replaces CameraItemScaleTransform, and every container
 * picks up the new transform through its binding. Because this state is static, only the control
 * whose ContentScale changed last is rescaled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Mapping.Util;
using Mapping.Properties;
using System.Windows.Threading;
using System.Windows.Data;
namespace Mapping
{
    [StyleTypedProperty(Property = "ItemContainerStyle",
        StyleTargetType = typeof(CameraItem))]
    public class CameraMap : ListBox
    {
        /// <summary>
        /// The minimum change in zoom percentage that triggers a rescale. The static constructor
        /// replaces this default with the configured value.
        /// </summary>
        public static int iconAdjustZoomDifference = 50;
        public static int scaledValue = 0;//This will be the current Scaled value %

        /// <summary>
        /// The control whose ContentScale changed most recently; ApplyInverseToCameras does nothing
        /// while it is null.
        /// </summary>
        public static CameraMap cameraMap = null;     

        public static readonly DependencyProperty ContentScaleProperty =
            DependencyProperty.Register("ContentScale", typeof(Double),
                typeof(CameraMap), new FrameworkPropertyMetadata(
                        new PropertyChangedCallback(ContentScaleChanged)));

        public static readonly DependencyProperty CameraItemScaleTransformProperty;
        public static readonly DependencyPropertyKey CameraItemScaleTransformPropertyKey;

        /// <summary>
        /// Runs once for the type. The timer is created on the thread that first touches CameraMap
        /// and is never stopped here. Its interval is a whole number of seconds read from settings.
        /// </summary>
        static CameraMap()
        {
            int timerInterval = Settings.Default.IconAdjustTimerInterval_InSecond;
            iconAdjustZoomDifference = Settings.Default.IconAdjustZoomDifference;
            DispatcherTimer timer = new DispatcherTimer();
            timer.Tick += new EventHandler(IconAdjustTimer_Tick);
            timer.Interval = new TimeSpan(0, 0, timerInterval);
            timer.Start();

            DefaultStyleKeyProperty.OverrideMetadata(typeof(CameraMap),
                new FrameworkPropertyMetadata(typeof(CameraMap)));
            // Read-only from outside: only this class can set the value through the key. Its
            // default is a single ScaleTransform held in the metadata.
            CameraItemScaleTransformPropertyKey =
            DependencyProperty.RegisterReadOnly(
            name: "CameraItemScaleTransform",
            propertyType: typeof(ScaleTransform),
            ownerType: typeof(CameraMap),
            typeMetadata: new FrameworkPropertyMetadata(new ScaleTransform()));
            CameraItemScaleTransformProperty = CameraItemScaleTransformPropertyKey.DependencyProperty;
        }

        /// <summary>
        /// Fires at the configured interval, checks the zoom level changes and reapplies the camera icon scale
        /// if the zoom level changed by more than the configured difference or crossed an icon size level.
        /// To configure the timer interval change IconAdjustTimerInterval_InSecond in Properties\Settings.settings file.
        /// To configure the zoom level to adjust icon's size change IconAdjustZoomDifference.
        /// </summary>
        private static void IconAdjustTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                //Check for Zoom Level changes                
                int zoomDiff = MapViewModel.Instance.LastAdjustedZoomLevel > scaledValue ? MapViewModel.Instance.LastAdjustedZoomLevel - scaledValue : scaledValue - MapViewModel.Instance.LastAdjustedZoomLevel;
                // Rescales when the absolute difference exceeds iconAdjustZoomDifference, or when
                // the last applied level and the current level lie on opposite sides of either
                // size-level start, or on it. Example with a difference of 50 and a level start of
                // 100: moving from 80 to 110 changes by only 30 but crosses 100, so it rescales.
                // Because the tests include equality, a zoom resting exactly on a level start
                // rescales on every tick.
                if (zoomDiff > iconAdjustZoomDifference ||
                    (scaledValue >= MapViewModel.Instance.StartingZoomLevelFor16 && MapViewModel.Instance.LastAdjustedZoomLevel <= MapViewModel.Instance.StartingZoomLevelFor16) ||
                    (scaledValue >= MapViewModel.Instance.StartingZoomLevelFor32 && MapViewModel.Instance.LastAdjustedZoomLevel <= MapViewModel.Instance.StartingZoomLevelFor32) ||
                    (scaledValue <= MapViewModel.Instance.StartingZoomLevelFor16 && MapViewModel.Instance.LastAdjustedZoomLevel >= MapViewModel.Instance.StartingZoomLevelFor16) ||
                    (scaledValue <= MapViewModel.Instance.StartingZoomLevelFor32 && MapViewModel.Instance.LastAdjustedZoomLevel >= MapViewModel.Instance.StartingZoomLevelFor32))
                {
                    // Recorded before applying, so the next tick measures from this level.
                    MapViewModel.Instance.LastAdjustedZoomLevel = scaledValue;
                    ApplyInverseToCameras();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and caught here, so they do not propagate out of the timer
                // callback.
                Logger.Log("Scale Timer :", ex);
            }
        }

        public System.Windows.Media.ScaleTransform CameraItemScaleTransform
        {
            get
            {
                return (System.Windows.Media.ScaleTransform)GetValue(CameraItemScaleTransformProperty);
            }
            private set
            {
                SetValue(CameraItemScaleTransformPropertyKey, value);
            }
        }

        public double ContentScale
        {
            get
            {
                return (double)GetValue(ContentScaleProperty);
            }
            set
            {
                SetValue(ContentScaleProperty, value);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Create a Binding to the CameraItemScaleTransform property
            Binding binding = new Binding(CameraItemScaleTransformProperty.Name);
            // The source is this control itself, not the item's data, so every container follows
            // the one transform held by the map.
            binding.Source = this;
            binding.BindsDirectlyToSource = true;

            // Create a CameraItem, which is a ListBoxItem subclass
            CameraItem ci = new CameraItem();

            // Bind the RenderTransform so the ListBoxItem will stay a constant size when zoomed
            ci.SetBinding(UIElement.RenderTransformProperty, binding);

            return ci;
        }

        /// <summary>
        /// An optional callback. PrepareContainerForItemOverride calls it after the base
        /// preparation, and only when the container is a CameraItem and the item is CameraData.
        /// </summary>
        public Action<CameraItem, CameraData> PrepareCamera;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            CameraItem cameraItem = element as CameraItem;
            CameraData cameraData = item as CameraData;
            if (cameraItem != null && cameraData != null)
            {
                if (this.PrepareCamera != null)
                    this.PrepareCamera(cameraItem, cameraData);
            }
        }

        private static void ContentScaleChanged(
             DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Kept statically so the timer, which has no instance, can reach the control.
            // Convert.ToInt32 rounds the percentage, so a ContentScale of 0.756 becomes 76.
            cameraMap = (CameraMap)d;
            scaledValue = Convert.ToInt32(cameraMap.ContentScale * 100);
        }

        private static void ApplyInverseToCameras()
        {
            if (cameraMap == null) { return; }
            // The inverse of the content scale, so icons are scaled against the zoom; for example,
            // ContentScale 0.5 gives 2.
            double zoomFactor = 1 / cameraMap.ContentScale;
            double zoomUpperLimit = (1 / MapViewModel.Instance.BandThreshold1) * 100;
            double zoomLowerLimit = 1 / MapViewModel.Instance.BandThreshold2;
            double scaleFactor = 0.0;

            // The value is handled in three bands. Below BandThreshold1 it is multiplied by a band
            // width chosen by BandThreshold2. Exactly at BandThreshold1 it is used unchanged.
            // Above it, the last branch computes a separate formula.
            if (zoomFactor < MapViewModel.Instance.BandThreshold1)
            {
                if (zoomFactor < MapViewModel.Instance.BandThreshold2)
                {
                    zoomFactor = zoomFactor * MapViewModel.Instance.BandWidth2;
                }
                else
                {
                    zoomFactor = zoomFactor * (MapViewModel.Instance.BandWidth1 + 1);
                }
                scaleFactor = zoomFactor;
            }
            else if (zoomFactor <= MapViewModel.Instance.BandThreshold1)
            {
                // Reached only when zoomFactor equals BandThreshold1 exactly, because the first
                // test already took every smaller value.
                scaleFactor = zoomFactor;
            }
            else //Increase the Icon size when zoomed in beyond the first band
            {
                // This branch is taken when zoomFactor exceeds BandThreshold1. scaleFactor becomes
                // 1 divided by a fixed base plus a term that is linear in the content scale
                // percentage; zoomUpperLimit, derived from BandThreshold1, serves as both divisor
                // and the source of zoomUpperLimit2.
                double startingValue = 8;
                startingValue = (startingValue * 0.1165234857849197) + 0.03;
                double increaseAt = 0.125;               
                double zoomUpperLimit2 = (zoomUpperLimit - 40) / 8;
                double zoomValueToIncrease = ((cameraMap.ContentScale * 100) - 40) / zoomUpperLimit;
                zoomValueToIncrease = (zoomValueToIncrease * zoomUpperLimit2) * increaseAt;
                scaleFactor = 1/(startingValue + zoomValueToIncrease);
            }
            // A new transform instance is assigned rather than the old one being changed, so the
            // dependency property value changes and every bound container updates.
            cameraMap.CameraItemScaleTransform =  new ScaleTransform(scaleFactor, scaleFactor);
        }
    }

    /// <summary>
    /// A list item container that offers its own rotate and scale transform properties for its
    /// style to use. The map binds its RenderTransform separately.
    /// </summary>
    public class CameraItem : ListBoxItem
    {
        /// <summary>
        /// Both defaults are single transform instances held in the property metadata, shared by
        /// every CameraItem that never assigns its own.
        /// </summary>
        public static readonly DependencyProperty RotateTransformProperty =
            DependencyProperty.Register("RotateTransform",
                typeof(System.Windows.Media.RotateTransform),
                typeof(CameraItem),
                new FrameworkPropertyMetadata(
                    new System.Windows.Media.RotateTransform()));

        public static readonly DependencyProperty ScaleTransformProperty =
            DependencyProperty.Register("ScaleTransform",
                typeof(System.Windows.Media.ScaleTransform),
                typeof(CameraItem),
                new FrameworkPropertyMetadata(new System.Windows.Media.ScaleTransform()));

        static CameraItem()
        {
            // Specify our style key using the DefaultStyleKeyProperty
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CameraItem),
                new FrameworkPropertyMetadata(typeof(CameraItem)));
        }

        public System.Windows.Media.RotateTransform RotateTransform
        {
            get
            {
                return (System.Windows.Media.RotateTransform)GetValue(
                    RotateTransformProperty);
            }
            set
            {
                SetValue(RotateTransformProperty, value);
            }
        }

        public System.Windows.Media.ScaleTransform ScaleTransform
        {
            get
            {
                return (System.Windows.Media.ScaleTransform)GetValue(
                    ScaleTransformProperty);
            }
            set
            {
                SetValue(ScaleTransformProperty, value);
            }
        }
    }
}
