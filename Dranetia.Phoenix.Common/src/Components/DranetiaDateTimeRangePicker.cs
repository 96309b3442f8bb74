using System;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Picks a time range: a start and an end <see cref="DranetiaDateTimePanel"/>; the end is never before the start.
    /// </summary>
    public class DranetiaDateTimeRangePicker : StackPanel
    {
        public static readonly DependencyProperty StartProperty =
            DependencyProperty.Register(nameof(Start), typeof(DateTime), typeof(DranetiaDateTimeRangePicker),
                new FrameworkPropertyMetadata(DateTime.Now, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((DranetiaDateTimeRangePicker)d).OnStartChanged()));

        public static readonly DependencyProperty EndProperty =
            DependencyProperty.Register(nameof(End), typeof(DateTime), typeof(DranetiaDateTimeRangePicker),
                new FrameworkPropertyMetadata(DateTime.Now, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((DranetiaDateTimeRangePicker)d).OnEndChanged()));

        private readonly DranetiaDateTimePanel _start = new DranetiaDateTimePanel();
        private readonly DranetiaDateTimePanel _end = new DranetiaDateTimePanel();

        public DranetiaDateTimeRangePicker()
        {
            Children.Add(_start);
            Children.Add(_end);
            _start.SetBinding(DranetiaDateTimePanel.DisplayDateProperty, new System.Windows.Data.Binding(nameof(Start)) { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            _end.SetBinding(DranetiaDateTimePanel.DisplayDateProperty, new System.Windows.Data.Binding(nameof(End)) { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
        }

        public DateTime Start
        {
            get { return (DateTime)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        public DateTime End
        {
            get { return (DateTime)GetValue(EndProperty); }
            set { SetValue(EndProperty, value); }
        }

        private void OnStartChanged()
        {
            _end.Minimum = Start;
            if (End < Start)
            {
                SetCurrentValue(EndProperty, Start);
            }
        }

        private void OnEndChanged()
        {
            if (End < Start)
            {
                SetCurrentValue(StartProperty, End);
            }
        }
    }
}
