/*
 * Draws a small image over an element at a clicked point, then fades it out. Once the adorner is
 * loaded, a 700 ms timer fires once and starts a 500 ms opacity fade from 1 to 0. When the fade
 * ends, the CellAnimationDone callback receives the adorned element.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
namespace Dranetia.Phoenix.UI.Cell {
    public class CellClickToCenterIndicator : Adorner {
        private UIElement _adornedElement;
        private String _resouceToDisplay = String.Empty;
        private Point _mousePosition;
        private const int BORDER_WIDTH = 1;
        private const int ADORNER_WIDTH = 24;
        private DispatcherTimer _fadeawayTimer;
        private double CLICKTOCENTER_FADE_TIME = 500;
        public delegate void CellAnimationDoneDelegate(UIElement adornedElement);
        /// <summary>
        /// Called once the fade storyboard completes, with the adorned element; if it is left null,
        /// the fade ends with no notice.
        /// </summary>
        public CellAnimationDoneDelegate CellAnimationDone;
        public CellClickToCenterIndicator(UIElement adornedElement, Point mousePosition, String resourceToDisplay)
            : base(adornedElement) {
            // Hit testing is off, so clicks pass through the indicator to the element beneath it.
            IsHitTestVisible = false;
            _resouceToDisplay = resourceToDisplay;
            _adornedElement = adornedElement;
            _mousePosition = mousePosition;
            this.Loaded += new System.Windows.RoutedEventHandler(CellAdorner_Loaded);
        }
        private void CellAdorner_Loaded(object sender, RoutedEventArgs e) {
            _fadeawayTimer = new DispatcherTimer();
            _fadeawayTimer.Tick += StartFadeaway;
            _fadeawayTimer.Interval = new TimeSpan(0, 0, 0, 0, 700);
            _fadeawayTimer.Start();
        }
        void StartFadeaway(object sender, EventArgs e) {
            // Stopping and dropping the timer makes the delay fire once; without Stop, the fade
            // would restart every 700 ms.
            _fadeawayTimer.Stop();
            _fadeawayTimer = null;
            AnimationFadeToCollapsed(1, 0, TimeSpan.FromMilliseconds(500));
        }
        private void AnimationFadeToCollapsed(double start, double end, TimeSpan span) {
            DoubleAnimation fadeAnimation = new DoubleAnimation(1, 0, new System.Windows.Duration(TimeSpan.FromMilliseconds(CLICKTOCENTER_FADE_TIME)));
            System.Windows.Media.Animation.Storyboard _storyBoard = new Storyboard();
            _storyBoard.Completed += new EventHandler(storyBoard_Completed);
            _storyBoard.Children.Add(fadeAnimation);
            Storyboard.SetTarget(_storyBoard, this);
            Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(UIElement.OpacityProperty));
            _storyBoard.Begin(this);
        }
        private void storyBoard_Completed(object sender, EventArgs e) {
            if (CellAnimationDone != null) {
                CellAnimationDone(_adornedElement);
            }
        }
        protected override void OnRender(DrawingContext drawingContext) {
            // FindResource throws if no resource has this key, and the lookup runs on every
            // render.
            ImageSource clickToCenterImage = (ImageSource)FindResource(_resouceToDisplay);
            // The 24x24 square is centred on the click: a click at (100, 40) draws from (88, 28)
            // to (112, 52).
            drawingContext.DrawImage(clickToCenterImage, new Rect(_mousePosition.X - 12, _mousePosition.Y - 12, 24, 24));
        }
    }
}
