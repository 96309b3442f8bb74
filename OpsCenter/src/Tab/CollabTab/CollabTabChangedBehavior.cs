/*
 * Defines a WPF attached string property, ChangeOriginator, that defaults to "not set". Its
 * changes are turned into a CollabTabChanged routed event raised on the element that carries it.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DataTypes.CollabTab;
using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    public static class CollabTabChangedBehavior
    {
        private const string DEFAULT_VALUE = "not set";
        public static readonly DependencyProperty ChangeOriginatorProperty;

        static CollabTabChangedBehavior()
        {
            ChangeOriginatorProperty = DependencyProperty.RegisterAttached("ChangeOriginator", typeof(string), typeof(CollabTabChangedBehavior), new UIPropertyMetadata(DEFAULT_VALUE, PropertyChangedCallback));
        }

        public static string GetChangeOriginator(DependencyObject obj)
        {
            return (string)obj.GetValue(ChangeOriginatorProperty);
        }

        public static void SetChangeOriginator(DependencyObject obj, string value)
        {
            // Appending the current local time lets a repeat of the same originator still count as
            // a change once the formatted time differs.
            value = $"{value} - {DateTime.Now}";
            obj.SetValue(ChangeOriginatorProperty, value);
        }

        private static void PropertyChangedCallback
            (DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The first real value after the default, and any reset to the default, raise no
            // event; e.g. "not set" to "A - t1" is silent, then "A - t1" to "B - t2" raises one.
            if (dependencyPropertyChangedEventArgs.OldValue == DependencyProperty.UnsetValue 
                || (string)dependencyPropertyChangedEventArgs.OldValue == DEFAULT_VALUE
                || (string)dependencyPropertyChangedEventArgs.NewValue == DEFAULT_VALUE)
            {
                return;
            }

            var element = dependencyObject as UIElement;
            // Targets that are not a UIElement keep the value but raise nothing.
            if (element != null)
            {
                var newEventArgs = new CollabTabChangedArgs(CollabTabChanged.CollabTabChangedEvent, element, (string)dependencyPropertyChangedEventArgs.NewValue);
                element.RaiseEvent(newEventArgs);
            }
        }

    }
}
