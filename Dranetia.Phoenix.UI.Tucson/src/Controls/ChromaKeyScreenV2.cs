using Dranetia.Phoenix.UI.Tucson.Controls.Effects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Draws the chroma-key brush over the given screen areas and leaves the rest transparent, or
    /// covers everything with black when IsCovered.
    /// </summary>
    public class ChromaKeyScreenV2 : FrameworkElement
    {
        private static readonly SolidColorBrush TransparentBrush = new SolidColorBrush(Colors.Transparent);
        private static readonly SolidColorBrush DefaultCoverBrush = new SolidColorBrush(Colors.Black);

        public static readonly DependencyProperty FillAreasProperty =
            DependencyProperty.Register("FillAreas",
                                        typeof(IEnumerable<Rect>),
                                        typeof(ChromaKeyScreenV2),
                                        new PropertyMetadata(Enumerable.Empty<Rect>(), OnFillAreasChanged));

        public static readonly DependencyProperty IsCoveredProperty =
            DependencyProperty.Register("IsCovered",
                                        typeof(bool),
                                        typeof(ChromaKeyScreenV2),
                                        new PropertyMetadata(OnIsCoveredChanged));

        private readonly DrawingVisual _visual = new DrawingVisual();
        private readonly System.Windows.Media.VisualCollection _children;

        static ChromaKeyScreenV2()
        {
            // Frozen brushes are shared by every instance and can be used across threads.
            TransparentBrush.Freeze();
            DefaultCoverBrush.Freeze();
        }

        public ChromaKeyScreenV2()
        {
            try
            {
                // The single DrawingVisual must be owned through a VisualCollection and exposed
                // via VisualChildrenCount and GetVisualChild, or WPF never renders it.
                _children = new VisualCollection(this)
                {
                    _visual
                };

                ClipToBounds = true;
                // Hit testing is off so that mouse input reaches the video beneath.
                IsHitTestVisible = false;

                // We'll set the EdgeMode manually so that we can draw areas
                // that do not align with pixel boundaries
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
            }
            catch (Exception) { }
        }

        protected override int VisualChildrenCount =>
            _children.Count;

        /// <summary>
        /// Gets or sets the areas which will be filled with the chroma key.
        /// Areas outside will be covered
        /// </summary>
        /// <remarks>
        /// Must be screen-based coordinates
        /// </remarks>
        public IEnumerable<Rect> FillAreas
        {
            get => (IEnumerable<Rect>)GetValue(FillAreasProperty);
            set => SetValue(FillAreasProperty, value);
        }

        /// <summary>
        /// Gets/sets whether the chroma key should be hidden
        /// </summary>
        public bool IsCovered
        {
            get => (bool)GetValue(IsCoveredProperty);
            set => SetValue(IsCoveredProperty, value);
        }

        /// <summary>
        /// Will attempt to fill the specified area(s) with the chroma key brush
        /// </summary>
        /// <remarks>
        /// This control only supports specifying screen space coordinates since the 
        /// video that it sits on top of may be transformed somehow
        /// </remarks>
        public void DrawChromaKey()
        {
            if (IsCovered)
            {
                return;
            }

            // RenderOpen replaces the previous content, so the transparent background and every
            // area are drawn into one drawing.
            var drawing = _visual.RenderOpen();
            drawing.DrawRectangle(TransparentBrush, null,
                                  new Rect(new Point(0, 0), new Size(ActualWidth, ActualHeight)));

            foreach (var area in FillAreas ?? Enumerable.Empty<Rect>())
            {
                var fillArea = GetFillAreaIntersection(area);

                // If we have no visible room to draw, forget it
                if (fillArea.Width <= 0 || fillArea.Height <= 0)
                {
                    continue;
                }

                drawing.DrawRectangle(ChromaKeyEffect.ChromaKeyBrush, null, fillArea);
            }

            drawing.Close();

            // While covered, this returns early, so the cover drawn by Cover is kept.
            UpdateLayout();
        }

        /// <summary>
        /// Fills the entire screen with a cover
        /// </summary>
        public void Cover()
        {
            // Draws in local coordinates, so it works even before the element is attached to a
            // window.
            DrawRect(new Rect(new Point(0, 0), new Size(ActualWidth, ActualHeight)),
                     DefaultCoverBrush);
        }

        /// <summary>
        /// Removes the cover so that the chroma key control is not drawn
        /// </summary>
        public void Uncover()
        {
            Clear();
        }

        private void Clear()
        {
            // It might be more performant to remove the drawing visual and 
            // create a new one. But for now, visuals are little more than
            // a fancier WPF abstraction so we can create one and reuse it
            // without issue
            DrawRect(new Rect(new Point(0, 0),
                              new Size(ActualWidth, ActualHeight)),
                     TransparentBrush);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // A resize must redraw, since the drawn rectangles are sized from ActualWidth and
            // ActualHeight at draw time.
            if (IsCovered)
            {
                Cover();
            }
            else
            {
                // We'll want to refresh the drawing the size of 
                // this window changes
                DrawChromaKey();
            }
        }

        /// <summary>
        /// Gets the intersection of the provided area with this element
        /// </summary>
        /// <param name="screenBounds"></param>
        /// <returns></returns>
        private Rect GetFillAreaIntersection(Rect screenBounds)
        {
            // If we're not bound to a visual source, we don't have a window
            // handle -> no way to get this operation to work.
            if (PresentationSource.FromVisual(this) == null)
            {
                // PointToScreen would throw without a presentation source.
                return Rect.Empty;
            }

            // The element's bounds are converted to screen space so they can be intersected with
            // caller areas given in screen coordinates.
            var element = PointToScreen(new Point(0, 0));
            var chromaKeyBounds = new Rect(element, PointToScreen(new Point(ActualWidth, ActualHeight)));

            var intersection = Rect.Intersect(screenBounds, chromaKeyBounds);

            if (intersection != Rect.Empty)
            {
                // The caller provided us with areas in screen coordinates. We need 
                // the areas, however, translated to the local coordinates because the 
                // control could be nested in other controls
                intersection = new Rect(PointFromScreen(intersection.TopLeft), PointFromScreen(intersection.BottomRight));
            }

            return intersection;
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _children.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            return _children[index];
        }

        private void DrawRect(Rect rect, Brush fillBrush)
        {
            using (var drawing = _visual.RenderOpen())
            {
                drawing.DrawRectangle(fillBrush, null, rect);
                drawing.Close();
            }
        }

        private static void OnIsCoveredChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chromaKeyScreen = (ChromaKeyScreenV2)d;

            if ((bool)e.NewValue)
            {
                chromaKeyScreen.Cover();
            }
            else
            {
                // Uncover alone would leave the screen transparent; the key areas are drawn again
                // right after.
                chromaKeyScreen.Uncover();
                chromaKeyScreen.DrawChromaKey();
            }
        }

        private static void OnFillAreasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chromaKeyScreen = (ChromaKeyScreenV2)d;

            // Changing to an empty or null set clears the previous drawing.
            chromaKeyScreen.DrawChromaKey();
        }
    }
}
