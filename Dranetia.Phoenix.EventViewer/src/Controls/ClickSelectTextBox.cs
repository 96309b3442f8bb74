/*
 * A TextBox that selects all of its text whenever it gains keyboard focus or is double-clicked. A
 * left press into a box that does not yet hold focus gives it focus, raises TextHighlighted and
 * marks the press handled, so the TextBox's own click handling does not move the caret and drop
 * the selection made on focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    public class ClickSelectTextBox : TextBox
    {
        public ClickSelectTextBox(): base()
        {
            // The true argument makes these handlers run even when an inner element of the
            // template has already marked the event handled.
            AddHandler(TextBox.PreviewMouseLeftButtonDownEvent,
                      new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);
            AddHandler(TextBox.GotKeyboardFocusEvent,
                      new RoutedEventHandler(SelectAllText), true);
            AddHandler(Control.MouseDoubleClickEvent,
                      new RoutedEventHandler(SelectAllText), true);
        }

        void SelectivelyIgnoreMouseButton(object sender,
                                          MouseButtonEventArgs e)
        {
            // Find the TextBox
            DependencyObject parent = e.OriginalSource as UIElement;
            // The press usually lands on an element inside the template, so the visual tree is
            // walked up to the nearest TextBox; if none is found, the press passes on untouched.
            while (parent != null && !(parent is TextBox))
                parent = VisualTreeHelper.GetParent(parent);

            if (parent != null)
            {
                var textBox = (TextBox)parent;
                if (!textBox.IsKeyboardFocusWithin)
                {
                    // If the text box is not yet focused, give it the focus and
                    // stop further processing of this click event.
                    textBox.Focus();
                    // Raised only on the press that gives focus; presses into a box that already
                    // has focus reach the TextBox as usual.
                    this.RaiseTextHighlighted();   // our key new functionality
                    e.Handled = true;
                }
            }
        }

        void SelectAllText(object sender, RoutedEventArgs e)
        {
            // Only events whose original source is itself a TextBox select anything; others are
            // ignored.
            var textBox = e.OriginalSource as TextBox;
            if (textBox != null)
                textBox.SelectAll();
            
        }

        public event Action TextHighlighted;
        public void RaiseTextHighlighted()
        {
            if (this.TextHighlighted != null)
                this.TextHighlighted();
        }
    }
}
