/*
 * A Border that flashes in step with every other instance while IsAlarm is true and the element is
 * loaded. Flashing is driven by a single static timer: Loaded, Unloaded and IsAlarm changes all go
 * through HandleAlarmState, which adds the element to that timer or removes it. The timer then
 * writes IsBorderOn on each registered border, so a style or template that reacts to IsBorderOn
 * shows the flash.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Alerts
{
    public class SynchronizedAlarmBorder : Border
    {
        /// <summary>
        /// A change is routed through the static callback to HandleAlarmState, so the element joins
        /// or leaves the shared timer as soon as the alarm starts or stops.
        /// </summary>
        public static readonly DependencyProperty IsAlarmProperty =
            DependencyProperty.Register(nameof(IsAlarm), typeof(bool), typeof(SynchronizedAlarmBorder),
                new FrameworkPropertyMetadata(false, IsAlarmPropertyChanged));

        /// <summary>
        /// Written by the shared timer rather than by the element itself, and reset to false when
        /// the element is removed from the timer.
        /// </summary>
        public static readonly DependencyProperty IsBorderOnProperty =
            DependencyProperty.Register(nameof(IsBorderOn), typeof(bool), typeof(SynchronizedAlarmBorder),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Used as the timer's tick interval, so each on or off phase lasts 500 ms and a full flash
        /// cycle takes one second.
        /// </summary>
        internal static readonly TimeSpan FLASH_INTERVAL = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Because one static instance serves all borders, they all toggle on the same tick and
        /// stay in phase.
        /// </summary>
        private static readonly SynchronizedAlarmBorderTimer _synchronizedTimer = new SynchronizedAlarmBorderTimer();

        static SynchronizedAlarmBorder()
        {
            // Makes WPF look up a default style keyed on this type instead of inheriting the
            // Border style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SynchronizedAlarmBorder),
                new FrameworkPropertyMetadata(typeof(SynchronizedAlarmBorder)));
        }

        public SynchronizedAlarmBorder()
        {
            Loaded += SynchronizedAlarmBorder_Loaded;
            Unloaded += SynchronizedAlarmBorder_Unloaded;
        }

        private void SynchronizedAlarmBorder_Loaded(object sender, RoutedEventArgs e)
        {
            HandleAlarmState();
        }

        private void SynchronizedAlarmBorder_Unloaded(object sender, RoutedEventArgs e)
        {
            HandleAlarmState();
        }

        private void IsAlarmPropertyChanged()
        {
            HandleAlarmState();
        }

        /// <summary>
        /// Add and Remove both tolerate repeated calls, so running this on every event is harmless;
        /// removing on unload also keeps the static timer from holding references to elements that
        /// have left the tree.
        /// </summary>
        private void HandleAlarmState()
        {
            if (IsAlarm && IsLoaded)
            {
                _synchronizedTimer.Add(this);
            }
            else
            {
                _synchronizedTimer.Remove(this);              
            }
        }

        public bool IsAlarm
        {
            get => (bool)GetValue(IsAlarmProperty);
            set => SetValue(IsAlarmProperty, value);
        }

        private static void IsAlarmPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => (d as SynchronizedAlarmBorder)?.IsAlarmPropertyChanged();

        public bool IsBorderOn
        {
            get => (bool)GetValue(IsBorderOnProperty);
            set => SetValue(IsBorderOnProperty, value);
        }
    }
}
