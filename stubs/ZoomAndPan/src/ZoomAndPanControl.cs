// Stand-in for the ZoomAndPan library's ZoomAndPanControl (not served): a content control that scales its content
// by ContentScale and shows it from (ContentOffsetX, ContentOffsetY), with the zoom members 027 calls. The
// "animated" calls apply their end state at once.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZoomAndPan
{
    public class ZoomAndPanControl : ContentControl
    {
        private readonly ScaleTransform scale = new ScaleTransform(1, 1);
        private readonly TranslateTransform translate = new TranslateTransform();

        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register(nameof(ContentScale), typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata(1.0, (d, e) => ((ZoomAndPanControl)d).OnContentScaleChanged(), (d, v) => ((ZoomAndPanControl)d).Clamp((double)v)));
        public static readonly DependencyProperty MinContentScaleProperty = DependencyProperty.Register(nameof(MinContentScale), typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.01));
        public static readonly DependencyProperty MaxContentScaleProperty = DependencyProperty.Register(nameof(MaxContentScale), typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(10.0));
        public static readonly DependencyProperty ContentOffsetXProperty = DependencyProperty.Register(nameof(ContentOffsetX), typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata(0.0, (d, e) => ((ZoomAndPanControl)d).UpdateTransform()));
        public static readonly DependencyProperty ContentOffsetYProperty = DependencyProperty.Register(nameof(ContentOffsetY), typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata(0.0, (d, e) => ((ZoomAndPanControl)d).UpdateTransform()));
        public static readonly DependencyProperty ContentViewportWidthProperty = DependencyProperty.Register(nameof(ContentViewportWidth), typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty ContentViewportHeightProperty = DependencyProperty.Register(nameof(ContentViewportHeight), typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty ContentZoomFocusXProperty = DependencyProperty.Register(nameof(ContentZoomFocusX), typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0));
        public static readonly DependencyProperty ContentZoomFocusYProperty = DependencyProperty.Register(nameof(ContentZoomFocusY), typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0));

        public ZoomAndPanControl()
        {
            ClipToBounds = true;
            SizeChanged += (s, e) => UpdateTransform();
        }

        public double ContentScale { get => (double)GetValue(ContentScaleProperty); set => SetValue(ContentScaleProperty, value); }
        public double MinContentScale { get => (double)GetValue(MinContentScaleProperty); set => SetValue(MinContentScaleProperty, value); }
        public double MaxContentScale { get => (double)GetValue(MaxContentScaleProperty); set => SetValue(MaxContentScaleProperty, value); }
        public double ContentOffsetX { get => (double)GetValue(ContentOffsetXProperty); set => SetValue(ContentOffsetXProperty, value); }
        public double ContentOffsetY { get => (double)GetValue(ContentOffsetYProperty); set => SetValue(ContentOffsetYProperty, value); }
        public double ContentViewportWidth { get => (double)GetValue(ContentViewportWidthProperty); set => SetValue(ContentViewportWidthProperty, value); }
        public double ContentViewportHeight { get => (double)GetValue(ContentViewportHeightProperty); set => SetValue(ContentViewportHeightProperty, value); }
        public double ContentZoomFocusX { get => (double)GetValue(ContentZoomFocusXProperty); set => SetValue(ContentZoomFocusXProperty, value); }
        public double ContentZoomFocusY { get => (double)GetValue(ContentZoomFocusYProperty); set => SetValue(ContentZoomFocusYProperty, value); }

        /// <summary>Raised when ContentScale changes.</summary>
        public event EventHandler ContentScaleChanged;

        private void OnContentScaleChanged()
        {
            UpdateTransform();
            ContentScaleChanged?.Invoke(this, EventArgs.Empty);
        }

        private double Clamp(double value) => Math.Max(MinContentScale, Math.Min(MaxContentScale, value));

        private FrameworkElement ContentElement => Content as FrameworkElement;

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent is UIElement element)
            {
                element.RenderTransform = new TransformGroup { Children = { translate, scale } };
                UpdateTransform();
            }
        }

        /// <summary>Measures the content at its own size (the content coordinates its callers compute with), so layout clips none of it.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(double.IsInfinity(constraint.Width) ? 0 : constraint.Width, double.IsInfinity(constraint.Height) ? 0 : constraint.Height);
        }

        /// <summary>Places the content at its own size at the control's top-left corner, content point (0, 0).</summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (VisualChildrenCount > 0 && GetVisualChild(0) is UIElement child)
                child.Arrange(new Rect(child.DesiredSize));
            return arrangeBounds;
        }

        /// <summary>Draws the Background under the content (no template here draws it), so empty map area takes the mouse too.</summary>
        protected override void OnRender(DrawingContext drawingContext) => drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));

        private void UpdateTransform()
        {
            var s = ContentScale;
            scale.ScaleX = scale.ScaleY = s;
            translate.X = -ContentOffsetX;
            translate.Y = -ContentOffsetY;
            ContentViewportWidth = ActualWidth / s;
            ContentViewportHeight = ActualHeight / s;
            ContentZoomFocusX = ContentOffsetX + ContentViewportWidth / 2;
            ContentZoomFocusY = ContentOffsetY + ContentViewportHeight / 2;
        }

        /// <summary>Zooms keeping the viewport's centre on the same content point.</summary>
        public void ZoomTo(double contentScale) => ZoomAboutPoint(contentScale, new Point(ContentZoomFocusX, ContentZoomFocusY));

        /// <summary>Zooms so that the rectangle (content coordinates) fills the viewport.</summary>
        public void ZoomTo(Rect contentRect)
        {
            if (contentRect.Width <= 0 || contentRect.Height <= 0 || ActualWidth <= 0 || ActualHeight <= 0) return;
            ContentScale = Math.Min(ActualWidth / contentRect.Width, ActualHeight / contentRect.Height);
            ZoomPointToViewportCenter(ContentScale, new Point(contentRect.X + contentRect.Width / 2, contentRect.Y + contentRect.Height / 2));
        }

        /// <summary>Zooms keeping the content point under the same place of the viewport.</summary>
        public void ZoomAboutPoint(double contentScale, Point contentZoomFocus)
        {
            var viewX = (contentZoomFocus.X - ContentOffsetX) * ContentScale;
            var viewY = (contentZoomFocus.Y - ContentOffsetY) * ContentScale;
            ContentScale = contentScale;
            ContentOffsetX = contentZoomFocus.X - viewX / ContentScale;
            ContentOffsetY = contentZoomFocus.Y - viewY / ContentScale;
        }

        /// <summary>Zooms and centres the viewport on the content point.</summary>
        public void ZoomPointToViewportCenter(double contentScale, Point contentZoomFocus)
        {
            ContentScale = contentScale;
            SnapContentOffsetTo(new Point(contentZoomFocus.X - ActualWidth / ContentScale / 2, contentZoomFocus.Y - ActualHeight / ContentScale / 2));
        }

        /// <summary>Puts the content point at the viewport's top-left corner (the offset a saved state holds).</summary>
        public void SnapContentOffsetTo(Point contentOffset)
        {
            ContentOffsetX = contentOffset.X;
            ContentOffsetY = contentOffset.Y;
        }

        public void AnimatedZoomTo(double contentScale) => ZoomTo(contentScale);
        public void AnimatedZoomTo(Rect contentRect) => ZoomTo(contentRect);
        /// <summary>Zooms back to a scale and viewport that SavePrevZoomRect kept (offset and viewport size).</summary>
        public void AnimatedZoomTo(double contentScale, Rect contentRect)
        {
            ContentScale = contentScale;
            SnapContentOffsetTo(contentRect.Location);
        }

        /// <summary>Scales the whole content to fit the viewport.</summary>
        public void AnimatedScaleToFit()
        {
            var content = ContentElement;
            if (content == null) return;
            ZoomTo(new Rect(0, 0, content.ActualWidth, content.ActualHeight));
        }
    }
}
