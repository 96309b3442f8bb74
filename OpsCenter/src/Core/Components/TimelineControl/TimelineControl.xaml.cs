using System;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The investigation timeline: a grid with a row per cell of the tab. Its scroll viewer's zoom stays between
    /// MinDuration and MaxDuration (TimelineZoomHelper clamps to the TimelineControl it sits in).
    /// </summary>
    public partial class TimelineControl : DataGrid
    {
        public static readonly DependencyProperty MinDurationProperty =
            DependencyProperty.Register("MinDuration", typeof(TimeSpan), typeof(TimelineControl),
                new FrameworkPropertyMetadata(TimeSpan.FromMinutes(1)));

        public static readonly DependencyProperty MaxDurationProperty =
            DependencyProperty.Register("MaxDuration", typeof(TimeSpan), typeof(TimelineControl),
                new FrameworkPropertyMetadata(TimeSpan.FromDays(7)));

        public TimelineControl()
        {
            InitializeComponent();
        }

        public TimeSpan MinDuration
        {
            get { return (TimeSpan)GetValue(MinDurationProperty); }
            set { SetValue(MinDurationProperty, value); }
        }

        public TimeSpan MaxDuration
        {
            get { return (TimeSpan)GetValue(MaxDurationProperty); }
            set { SetValue(MaxDurationProperty, value); }
        }
    }
}
