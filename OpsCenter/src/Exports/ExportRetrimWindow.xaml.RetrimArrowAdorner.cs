/*
 * Draws a small triangle image as an adorner on another element, just right of a list box item and
 * centered vertically on it. Changing Item redraws the adorner and builds a rectangle animation
 * from the old item's position to the new one. Rendering uses the override rectangle when one is
 * set, and otherwise the rectangle computed for the current item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Dranetia.Phoenix.UI.Exports
{
  public class RetrimArrowAdorner : Adorner
  {
    public const int HEIGHT = 16;
    public const int WIDTH = 9;
    public const double ANIMATION_MS = 500;

    private ListBoxItem _item;
    private RectAnimation _animation;
    private Rect? _destinationOverride;

    public ImageSource Image { get; } = Application.Current.FindResource("TriangleRt4x6ActiveADisabledImage") as ImageSource;

    public RetrimArrowAdorner(UIElement adornedElement, ListBoxItem item) :
      base(adornedElement)
    {
      _item = item;
    }

    public ListBoxItem Item
    {
      get { return _item; }
      set
      {
        if (_item != value)
        {
          InvalidateVisual();
          // This runs before _item is replaced, so the old item can still serve as the start of
          // the transition. No animation is built when either item is null.
          BeginTransitionAnimation(_item, value);
          _item = value;
        }
      }
    }

    private Rect? DestinationOverride
    {
      get { return _destinationOverride; }
      set
      {
        if (_destinationOverride != value)
        {
          _destinationOverride = value;
        }
      }
    }

    private void BeginTransitionAnimation(ListBoxItem oldItem, ListBoxItem newItem)
    {
      if (oldItem == null || newItem == null)
      {
        return;
      }

      Rect fromRect = CalculateDestinationRect(oldItem);
      Rect toRect = CalculateDestinationRect(newItem);

      _animation = new RectAnimation(fromRect, toRect, new Duration(TimeSpan.FromMilliseconds(ANIMATION_MS)));
      _animation.AccelerationRatio = 0.25;
      _animation.DecelerationRatio = 0.25;
    }

    public Rect CalculateDestinationRect(ListBoxItem item)
    {
      var translatedPoint = item.TranslatePoint(new Point(0, 0), AdornedElement);
      // For example, an item at (10, 40) relative to the adorned element, 200 wide and 30 high,
      // gives a rectangle at X 210 and Y 40 + 15 - 8 = 47, sized 10 by 16.
      return new Rect(translatedPoint.X + item.ActualWidth,
        translatedPoint.Y + item.ActualHeight / 2.0 - HEIGHT / 2.0, WIDTH + 1, HEIGHT);
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      Rect destinationRect = DestinationOverride ?? CalculateDestinationRect(_item);
      drawingContext.DrawImage(Image, destinationRect);
    }
  }
}
