using System;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// A panel that lays out its children on one time row: each child spans from its StartDate to its EndDate
    /// within the panel's MinDate..MaxDate range.
    /// </summary>
    public class GanttRowPanel : Panel
    {
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.RegisterAttached(
            "StartDate", typeof(DateTime), typeof(GanttRowPanel),
            new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static readonly DependencyProperty EndDateProperty = DependencyProperty.RegisterAttached(
            "EndDate", typeof(DateTime), typeof(GanttRowPanel),
            new FrameworkPropertyMetadata(DateTime.MaxValue, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register(
            "MinDate", typeof(DateTime), typeof(GanttRowPanel),
            new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register(
            "MaxDate", typeof(DateTime), typeof(GanttRowPanel),
            new FrameworkPropertyMetadata(DateTime.MaxValue, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static DateTime GetStartDate(DependencyObject obj) => (DateTime)obj.GetValue(StartDateProperty);

        public static void SetStartDate(DependencyObject obj, DateTime value) => obj.SetValue(StartDateProperty, value);

        public static DateTime GetEndDate(DependencyObject obj) => (DateTime)obj.GetValue(EndDateProperty);

        public static void SetEndDate(DependencyObject obj, DateTime value) => obj.SetValue(EndDateProperty, value);

        public DateTime MinDate
        {
            get => (DateTime)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public DateTime MaxDate
        {
            get => (DateTime)GetValue(MaxDateProperty);
            set => SetValue(MaxDateProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
            }

            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var range = (MaxDate - MinDate).Ticks;
            foreach (UIElement child in InternalChildren)
            {
                var start = Clamp(GetStartDate(child));
                var end = Clamp(GetEndDate(child));
                var left = range > 0 ? finalSize.Width * (start - MinDate).Ticks / range : 0;
                var width = range > 0 ? finalSize.Width * (end - start).Ticks / range : 0;
                ArrangeChild(child, new GanttRowPanelChildPlacementInfo(new Rect(left, 0, Math.Max(0, width), finalSize.Height), start, end));
            }

            return finalSize;
        }

        protected virtual void ArrangeChild(UIElement child, GanttRowPanelChildPlacementInfo childPlacementInfo)
        {
            child.Arrange(childPlacementInfo.Bounds);
        }

        private DateTime Clamp(DateTime date) => date < MinDate ? MinDate : date > MaxDate ? MaxDate : date;
    }
}
