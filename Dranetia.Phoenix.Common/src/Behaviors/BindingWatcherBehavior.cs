using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Behaviors
{
    /// <summary>
    /// Watches a binding of a view's data context: each change of its value is raised as
    /// <see cref="BindingPropertyChanged"/> and passed to the view when it is an <see cref="IBindingWatcherCallback"/>.
    /// Once attached, and each time it is enabled, it reports the current value.
    /// </summary>
    public class BindingWatcherBehavior : Behavior<DependencyObject>
    {
        public static readonly DependencyProperty BindingToWatchProperty =
            DependencyProperty.Register(nameof(BindingToWatch), typeof(object), typeof(BindingWatcherBehavior),
                new PropertyMetadata(null, (d, e) => ((BindingWatcherBehavior)d).Notify(e)));

        /// <summary>
        /// The same as <see cref="BindingToWatchProperty"/>, under the shorter name some views use.
        /// </summary>
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register(nameof(Binding), typeof(object), typeof(BindingWatcherBehavior),
                new PropertyMetadata(null, (d, e) => ((BindingWatcherBehavior)d).Notify(e)));

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(BindingWatcherBehavior),
                new PropertyMetadata(true, (d, e) => ((BindingWatcherBehavior)d).OnIsEnabledChanged()));

        public event DependencyPropertyChangedEventHandler BindingPropertyChanged;

        public object BindingToWatch
        {
            get { return GetValue(BindingToWatchProperty); }
            set { SetValue(BindingToWatchProperty, value); }
        }

        public object Binding
        {
            get { return GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // The bindings resolve once the view has its data context, so the current value is reported afterwards.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ReportCurrentValue));
        }

        private void OnIsEnabledChanged()
        {
            if (IsEnabled && AssociatedObject != null)
            {
                ReportCurrentValue();
            }
        }

        private void ReportCurrentValue()
        {
            var property = ReadLocalValue(BindingProperty) != DependencyProperty.UnsetValue ? BindingProperty : BindingToWatchProperty;
            Notify(new DependencyPropertyChangedEventArgs(property, null, GetValue(property)));
        }

        private void Notify(DependencyPropertyChangedEventArgs e)
        {
            if (!IsEnabled || AssociatedObject == null)
            {
                return;
            }
            BindingPropertyChanged?.Invoke(this, e);
            (AssociatedObject as IBindingWatcherCallback)?.BindingToWatchChanged(this, e);
        }
    }
}
