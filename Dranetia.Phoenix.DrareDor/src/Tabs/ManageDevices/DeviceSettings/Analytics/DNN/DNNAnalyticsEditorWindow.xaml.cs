using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN
{
    /// <summary>
    /// Interaction logic for DNNAnalyticsEditorWindow.xaml
    /// </summary>
    public partial class DNNAnalyticsEditorWindow : LargeHighVisibilityDialog, IHaveDesigner, IBindingWatcherCallback
    {
        public DNNAnalyticsEditorWindow()
        {
            InitializeComponent();
        }

        public void FocusDesigner()
        {
            this.videoView.odd.Focus();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ApplyDefaultMinimumDurationBindings(sender);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            ObjectEditorViewModelBase<Common.Analytics.DNNAnalyticSessionModel> vm = this.DataContext as ObjectEditorViewModelBase<Common.Analytics.DNNAnalyticSessionModel>;
            try
            {
                // The view model may set e.Cancel; in that case the window stays open and keeps
                // its data context.
                vm?.OnWindowClosing(this, e);

                // If someone canceled this window's close event (ie: through the designer) then we want to bail out of this hander
                if (e.Cancel)
                {
                    return;
                }
            }
            catch (InvalidOperationException)
            {
                // Eat this exception if the dialog is being closed outside of this dialog, like its parent closing 
            }

            // This runs even when OnWindowClosing threw InvalidOperationException, so cleanup
            // still happens when the parent closes the dialog.
            vm?.Cleanup();
            DataContext = null;
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the click as handled so it does not reach the parent elements.
            e.Handled = true;
        }

        private void ZoneName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string text = e.Text;
            for (int i = 0; i < text.Length; i++)
            {
                // Any quote character in the input rejects the whole composition, including pasted
                // multi-character text.
                if (text[i].Equals('"')) // IP cameras do not accept zone names with \" so cant allow user to enter them in the first place.
                {
                    e.Handled = true;
                    break;
                }
            }
        }

        public void BindingToWatchChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Ensure that these events belong to SelectedAnalyticBehaviorObjectShapeTypeWatcher.
            // This handler will perform more broad if there are more than one watcher.
            if (sender == this.SelectedAnalyticBehaviorObjectShapeTypeWatcher
                && e.NewValue is ObjectShapeType newObjectShapeType)
            {
                // The severity panel is detached first because an element can have only one
                // parent; re-adding it while still attached would throw.
                SeverityRootPanel.RemoveFromParent();

                // Rectangle shapes show severity in the counters slot; every other shape uses the
                // default slot.
                if (newObjectShapeType == ObjectShapeType.Rectangle)
                {
                    SeverityPlaceholderCounters.AddChild(SeverityRootPanel);
                    SeverityPlaceholderCounters.Visibility = Visibility.Visible;
                    SeverityPlaceholderDefault.Visibility = Visibility.Hidden;
                }
                else
                {
                    SeverityPlaceholderDefault.AddChild(SeverityRootPanel);
                    SeverityPlaceholderDefault.Visibility = Visibility.Visible;
                    SeverityPlaceholderCounters.Visibility = Visibility.Hidden;
                }
            }
        }

        private void MinimumDurationPanel_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While editing, the limits are fixed at 1 to 120 so that typing is not clamped by the
            // time-unit converters. MaxLength then becomes 3.
            if ((bool)e.NewValue)
            {
                // set a basic custom min and max until we handle LostFocus and Reapply default custom bindings
                // Sub-second granularity is not required, but reasonable to allow - review 8 August 2018
                minimumDurationNumericUpDown.MinValue = decimal.One;
                minimumDurationNumericUpDown.MaxValue = 120M;
                minimumDurationNumericUpDown.MaxLength = minimumDurationNumericUpDown.MaxValue.ToString().Length;
            }
            else
            {
                // On focus loss, the limits go back to the values bound to the time unit.
                this.ApplyDefaultMinimumDurationBindings(sender);
            }
        }

        /// <summary>
        /// Binds the min, max and max length of the minimum-duration field to the selected
        /// behaviour's time unit. Nothing is bound unless the sender's data context is the editor
        /// view model.
        /// </summary>
        private void ApplyDefaultMinimumDurationBindings(object sender)
        {
            if ((sender as FrameworkElement)?.DataContext is DNNAnalyticsEditorWindowViewModel vm)
            {
                minimumDurationNumericUpDown.CreateBindingForProperty(
                    NumericUpDown.MinValueProperty,
                    "SelectedAnalyticBehavior.MinimumDurationTimeUnit",
                    vm,
                    this.FindResource("TimeUnitToMinValueConverter") as System.Windows.Data.IValueConverter);

                minimumDurationNumericUpDown.CreateBindingForProperty(
                    NumericUpDown.MaxValueProperty,
                    "SelectedAnalyticBehavior.MinimumDurationTimeUnit",
                    vm,
                    this.FindResource("TimeUnitToMaxValueConverter") as System.Windows.Data.IValueConverter);

                minimumDurationNumericUpDown.CreateBindingForProperty(
                    NumericUpDown.MaxLengthProperty,
                    "SelectedAnalyticBehavior.MinimumDurationTimeUnit",
                    vm,
                    this.FindResource("TimeUnitToMaxLengthConverter") as System.Windows.Data.IValueConverter);
            }
        }
    }
}
