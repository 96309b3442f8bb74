/*
 * Runs a command each time a named dependency property changes on the element this behavior is
 * attached to, and passes the property's new value to it. OnSetup looks up that property by name
 * on the element's runtime type through a DependencyPropertyDescriptor and subscribes to its
 * value-change notification. OnCleanup removes that subscription and forgets the descriptor.
 * OnPropertyValueChanged reads the current value and executes the command only when CanExecute
 * accepts that value.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Behaviors;
using System.ComponentModel;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Behaviors
{
    public class PropertyChangedCommandBehavior : MemorySafeBehavior<FrameworkElement>
    {

        public static readonly DependencyProperty PropertyChangedCommandProperty = 
            DependencyProperty.Register("PropertyChangedCommand", typeof(ICommand), typeof(PropertyChangedCommandBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty DependencyPropertyNameProperty =
            DependencyProperty.Register("DependencyPropertyName", typeof(string), typeof(PropertyChangedCommandBehavior), new PropertyMetadata(string.Empty));

        public ICommand PropertyChangedCommand
        {
            get { return (ICommand)GetValue(PropertyChangedCommandProperty); }
            set { SetValue(PropertyChangedCommandProperty, value); }
        }

        public string DependencyPropertyName
        {
            get { return (string)GetValue(DependencyPropertyNameProperty); }
            set { SetValue(DependencyPropertyNameProperty, value); }
        }

        private DependencyPropertyDescriptor _watchingPropertyDescriptor;

        protected override void OnSetup()
        {
            // With no property name or no attached element there is nothing to watch, and any
            // earlier subscription is left in place.
            if (string.IsNullOrEmpty(DependencyPropertyName) || AssociatedObject == null)
            {
                return;
            }

            // This exact name is already being watched, so returning here keeps the same handler
            // from being added a second time.
            if (_watchingPropertyDescriptor != null && string.Equals(DependencyPropertyName, _watchingPropertyDescriptor.Name))
            {
                return;
            }

            // When the name changes, the old subscription has to go first, or changes to the old
            // property would keep running the command.
            OnCleanup();

            // The runtime type is passed as both owner and target type, so properties registered
            // by derived controls are found; an unknown name yields null.
            _watchingPropertyDescriptor = DependencyPropertyDescriptor.FromName(DependencyPropertyName, AssociatedObject.GetType(), AssociatedObject.GetType());

            if (_watchingPropertyDescriptor == null)
            {
                throw new Exception("Error retrieving DependencyPropertyDescriptor.");
            }

            _watchingPropertyDescriptor.AddValueChanged(AssociatedObject, OnPropertyValueChanged);
        }

        protected override void Initialize()
        {
        }

        protected override void OnCleanup()
        {
            // Without a descriptor this does nothing, so calling it before setup or twice in a row
            // has no effect.
            if (_watchingPropertyDescriptor != null && AssociatedObject != null)
            {
                _watchingPropertyDescriptor.RemoveValueChanged(AssociatedObject, OnPropertyValueChanged);

                _watchingPropertyDescriptor = null;
            }
        }

        private void OnPropertyValueChanged(object sender, EventArgs e)
        {
            // The value is read back from the element through the stored descriptor rather than
            // taken from the event arguments.
            var value = AssociatedObject.GetValue(_watchingPropertyDescriptor.DependencyProperty);

            if (PropertyChangedCommand != null && PropertyChangedCommand.CanExecute(value))
            {
                PropertyChangedCommand.Execute(value);
            }
        }
    }
}
