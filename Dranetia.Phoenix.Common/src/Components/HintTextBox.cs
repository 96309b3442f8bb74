/*
 * Turns a TextBox into one with placeholder text by putting Hint into Text itself while the box is
 * unfocused and holds nothing but the hint. UpdateText makes that choice, and it runs on focus
 * gained, focus lost, every text change and every change of Hint. Because UpdateText writes Text,
 * it re-enters itself through TextChanged, but the second pass assigns the same value, so it stops
 * there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.Common.Components
{
    public class HintTextBox : TextBox
    {
        public static readonly DependencyProperty HintProperty =
            DependencyProperty.Register("Hint", typeof(string), typeof(HintTextBox), new PropertyMetadata(null, HintChanged));

        /// <summary>
        /// Defaults to true and is set only by UpdateText, so templates can bind to it to style the
        /// hint differently.
        /// </summary>
        public static readonly DependencyProperty IsHintVisibleProperty =
            DependencyProperty.Register("IsHintVisible", typeof(bool), typeof(HintTextBox), new PropertyMetadata(true));

        private FrameworkElement _textContent;

        public HintTextBox()
        {
            // Both focus events are needed: gaining focus clears the hint, and losing it restores
            // the hint when the box is empty.
            this.GotFocus += HintTextBox_GotFocus;
            this.LostFocus += HintTextBox_LostFocus;
            this.TextChanged += HintTextBox_TextChanged;
        }

        public string Hint
        {
            get { return (string)GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        public bool IsHintVisible
        {
            get { return (bool)GetValue(IsHintVisibleProperty); }
            private set { SetValue(IsHintVisibleProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _textContent = (FrameworkElement)GetTemplateChild("PART_ContentHost");
        }

        private void HintTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateText();
        }

        private void HintTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            UpdateText();
        }

        private void HintTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateText();
        }

        /// <summary>
        /// Keeps the shown hint current when Hint changes while the hint is showing.
        /// </summary>
        private static void HintChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as HintTextBox;

            textBox?.UpdateText();
        }

        private static void HintStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as HintTextBox;

            textBox?.UpdateText();
        }

        private void UpdateText()
        {
            // Example: unfocused, Text empty, Hint "Search" gives true, so Text becomes "Search".
            // On focus it gives false, and Text equals Hint, so Text becomes null. Text the user
            // typed that equals Hint is treated as the hint.
            IsHintVisible = !IsFocused && (Text.IsNullOrEmpty() || string.Equals(Text, Hint));

            if (IsHintVisible)
            {
                Text = Hint;
            }
            else if (string.Equals(Text, Hint))
            {
                Text = null;
            }
        }
    }
}
