/*
 * Paints chroma-key areas on this control's canvas. Each rectangle in FillAreas is given in screen
 * pixels; it is clipped to the part of the screen this control covers, converted to local
 * coordinates and drawn as a filled Rectangle. DrawChromaKey rebuilds the canvas on each call, so
 * changes to FillAreas show only after the next call. Cover clears the drawn areas and paints the
 * whole background, while Uncover only makes the background transparent, so the areas come back
 * only when DrawChromaKey runs again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public partial class ChromaKeyScreen
    {
        #region Public Properties

        #region Dependency Properties

        /// <summary>
        /// The default brush is read from the application resources once, when the type is first
        /// initialised, so Application.Current must exist by then. If the key is not found, the
        /// default is null and DrawChromaKey draws rectangles with no fill.
        /// </summary>
        public static readonly DependencyProperty ChromaKeyProperty =
            DependencyProperty.Register(nameof(ChromaKeyBrush), typeof(Brush), typeof(ChromaKeyScreen),
                                        new PropertyMetadata(Application.Current.Resources["ChromaKeyColorBrush"]));

        /// <summary>
        /// Each instance gets its own list in the constructor, so changes made to it in place
        /// show up only in that control.
        /// </summary>
        public static readonly DependencyProperty FillAreasProperty =
           DependencyProperty.Register(nameof(FillAreas), typeof(List<Rect>), typeof(ChromaKeyScreen),
                                       new PropertyMetadata(new List<Rect>()));

        #endregion Dependency Properties

        #endregion Public Properties

        #region Static Fields

        private static readonly SolidColorBrush TransparentBrush;
        private static readonly SolidColorBrush DefaultCoverBrush;

        #endregion Static Fields

        #region Constructors

        static ChromaKeyScreen()
        {
            TransparentBrush = new SolidColorBrush(Colors.Transparent);
            TransparentBrush.Freeze();

            DefaultCoverBrush = new SolidColorBrush(Colors.Black);
            DefaultCoverBrush.Freeze();
        }

        public ChromaKeyScreen()
        {
            InitializeComponent();
            // SetCurrentValue replaces the shared default list; unlike SetValue, it leaves any
            // binding on FillAreas in place.
            SetCurrentValue(FillAreasProperty, new List<Rect>());
        }

        #endregion Constructors

        #region Public Properties

        public Brush ChromaKeyBrush
        {
            get => (Brush)GetValue(ChromaKeyProperty);
            set => SetValue(ChromaKeyProperty, value);
        }

        public List<Rect> FillAreas
        {
            get => (List<Rect>)GetValue(FillAreasProperty);
            set => SetValue(FillAreasProperty, value);
        }

        #endregion Public Properties

        #region Public Methods

        public void DrawChromaKey()
        {
            DrawChromaKey(ChromaKeyBrush);
        }

        public void DrawChromaKey(Brush fillBrush)
        {
            canvas.Children.Clear();

            // A null argument falls back to ChromaKeyBrush, so DrawChromaKey() and
            // DrawChromaKey(null) draw the same.
            var brush = fillBrush ?? ChromaKeyBrush;

            // draw fill areas specified in FillAreas property
            foreach (var fill in FillAreas)
            {
                var visibleFillArea = GetFillAreaIntersection(fill);

                // Rect.Empty has negative-infinite width and height, so this skips every area
                // while the control has no presentation source, and any area that doesn't overlap
                // it.
                if (visibleFillArea.Width <= 0 || visibleFillArea.Height <= 0)
                {
                    continue;
                }

                var rectangle = new Rectangle
                {
                    Fill = brush,
                    Height = visibleFillArea.Height,
                    Width = visibleFillArea.Width
                };

                canvas.Children.Add(rectangle);
                Canvas.SetTop(rectangle, visibleFillArea.Top);
                Canvas.SetLeft(rectangle, visibleFillArea.Left);
            }

            // Runs the layout pass now, so the new rectangles are measured and placed before the
            // method returns.
            canvas.UpdateLayout();
        }

        public void Cover()
        {
            Cover(DefaultCoverBrush);
        }

        public void Cover(Brush coverBrush)
        {
            canvas.Children.Clear();
            canvas.Background = coverBrush;
        }

        public void Uncover()
        {
            canvas.Background = TransparentBrush;
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Returns the overlap of a screen-pixel area with this control in local coordinates, or
        /// Rect.Empty. Example with no DPI scaling: a control at screen (100,100) sized 200x100 and
        /// an area (150,50,400,100) overlap at screen (150,100,150,50), which maps back to local
        /// (50,0,150,50).
        /// </summary>
        private Rect GetFillAreaIntersection(Rect screenBounds)
        {
            // PointToScreen throws when the visual has no presentation source, so that case
            // returns Rect.Empty first.
            if (PresentationSource.FromVisual(this) == null)
            {
                return Rect.Empty;
            }

            var screenBoundsWpf = PointToScreen(new Point(0, 0));
            var sourceAreaWpf = new Rect(screenBoundsWpf, PointToScreen(new Point(RenderSize.Width, RenderSize.Height)));
            var intersection = Rect.Intersect(screenBounds, sourceAreaWpf);

            if (intersection != Rect.Empty)
            {
                intersection = new Rect(PointFromScreen(intersection.TopLeft), PointFromScreen(intersection.BottomRight));
            }

            return intersection;
        }

        #endregion Private Methods
    }
}
