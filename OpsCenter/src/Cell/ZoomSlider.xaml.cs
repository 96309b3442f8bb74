/*
 * Wraps a slider named Zoomer and two repeat buttons in one zoom control. Holding a repeat button
 * runs ZoomOutStartCommand or ZoomInStartCommand, and releasing it runs ZoomStopCommand. Releasing
 * the mouse over the slider copies its position into Value. Value is then clamped to 0–100 and
 * written back to the slider. ShowTrack shows or hides the slider and resizes its grid column to
 * match.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Interaction logic for ZoomSlider.xaml
    /// </summary>
    public partial class ZoomSlider : UserControl
    {
        public static readonly DependencyProperty ShowTrackProperty = DependencyProperty.Register("ShowTrack",
            typeof(bool), typeof(ZoomSlider), new FrameworkPropertyMetadata(true, OnShowTrackChanged));
        
        /// <summary>
        /// Defaults to 0. Every assignment passes through CoerceValue before OnValueChanged sees
        /// it.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int),
            typeof(ZoomSlider), new FrameworkPropertyMetadata(0, OnValueChanged, CoerceValue));

        public static DependencyProperty ZoomInStartCommandProperty = DependencyProperty.Register("ZoomInStartCommand", typeof(ICommand), typeof(ZoomSlider));

        public static DependencyProperty ZoomOutStartCommandProperty = DependencyProperty.Register("ZoomOutStartCommand", typeof(ICommand), typeof(ZoomSlider));

        public static DependencyProperty ZoomStopCommandProperty = DependencyProperty.Register("ZoomStopCommand", typeof(ICommand), typeof(ZoomSlider));

        public ZoomSlider()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Value is read only when the left button is released, so dragging the thumb does not
        /// publish each step. The int cast drops any fraction: 42.7 becomes 42.
        /// </summary>
        private void Zoomer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Value = (int)this.Zoomer.Value;
        }

        private void PART_DecreaseRepeatButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ZoomStopCommand.Execute(null);
        }

        /// <summary>
        /// Pressing starts a continuous zoom out. Releasing the same button runs ZoomStopCommand,
        /// so the two handlers bracket one hold.
        /// </summary>
        private void PART_DecreaseRepeatButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ZoomOutStartCommand.Execute(null);
        }

        private void PART_IncreaseRepeatButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ZoomStopCommand.Execute(null);
        }

        private void PART_IncreaseRepeatButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ZoomInStartCommand.Execute(null);
        }

        public bool ShowTrack
        {
            get => (bool)this.GetValue(ShowTrackProperty);
            set => this.SetValue(ShowTrackProperty, value);
        }

        /// <summary>
        /// With the track shown, the star width lets the slider column take the remaining space.
        /// With it hidden, Auto shrinks the column to fit its now-collapsed content.
        /// </summary>
        private static void OnShowTrackChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var sender = (ZoomSlider) obj;
            if ((bool) args.NewValue)
            {
                sender.Zoomer.Visibility = Visibility.Visible;
                sender.ZoomerColumn.Width = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                sender.Zoomer.Visibility = Visibility.Collapsed;
                sender.ZoomerColumn.Width = GridLength.Auto;
            }
        }
        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Clamps to the 0–100 range before the value is stored. For example, 130 becomes 100 and
        /// -5 becomes 0.
        /// </summary>
        private static object CoerceValue(DependencyObject element, object value)
        {
            var newValue = (int)value;
            if (newValue > 100)
            {
                newValue = 100;
            }
            else if (newValue < 0)
            {
                newValue = 0;
            }
            return newValue;
        }

        /// <summary>
        /// Runs only when the coerced value differs from the stored one. Setting 130 while Value is
        /// already 100 does not reach here.
        /// </summary>
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((ZoomSlider)obj).Zoomer.Value = (int)args.NewValue;
        }

        public ICommand ZoomInStartCommand
        {
            get{ return (ICommand)GetValue(ZoomInStartCommandProperty); }
            set{ SetValue(ZoomInStartCommandProperty, value); }
        }

        public ICommand ZoomOutStartCommand
        {
            get { return (ICommand)GetValue(ZoomOutStartCommandProperty); }
            set { SetValue(ZoomOutStartCommandProperty, value); }
        }

        public ICommand ZoomStopCommand
        {
            get { return (ICommand)GetValue(ZoomStopCommandProperty); }
            set { SetValue(ZoomStopCommandProperty, value); }
        }
    }
}
