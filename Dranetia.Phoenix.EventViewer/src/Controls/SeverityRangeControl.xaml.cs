/*
 * Two text boxes hold the begin and end of a severity range limited to 1 through 10. Arrow buttons
 * step each value by one, clamped to that range, and keep begin no greater than end by dragging
 * the other value along. Typed characters are checked one keystroke at a time, and a keystroke is
 * refused when the resulting number would fall outside the range. Every accepted change raises
 * SeverityRangeChanged with both values as strings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    /// <summary>
    /// Interaction logic for SeverityRangeControl.xaml
    /// </summary>
    public partial class SeverityRangeControl : UserControl
    {
        public SeverityRangeControl()
        {
            InitializeComponent();
        }

        public event Action<string, string> SeverityRangeChanged;
        public void RaiseSeverityRangeChanged()
        {
            // Passes the raw text of both boxes, not parsed numbers.
            this.SeverityRangeChanged(this.beginNumberText.Text, this.endNumberText.Text);
        }

        private void BeginUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // get value
                int begin = int.Parse(beginNumberText.Text);
                begin++;
                // For example, begin 5 and end 5 become 6 and 6; a begin of 10 stays 10.
                if (begin > 10)
                {
                    begin = 10;
                }
                beginNumberText.Text = begin.ToString();

                // keep the order of the beginNumber and endNumber
                int end = int.Parse(endNumberText.Text);
                if (begin > end)
                {
                    endNumberText.Text = begin.ToString();
                }
            }
            catch (Exception)
            {
                // if users input the wrong message, restorage the value
                beginNumberText.Text = "10";
                endNumberText.Text = "10";
            }
            this.RaiseSeverityRangeChanged();
        }

        private void BeginDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // get value
                int begin = int.Parse(beginNumberText.Text);
                begin--;
                // Lowering begin cannot break the order, so end is left alone; text that does not
                // parse resets begin to 1.
                if (begin < 1)
                {
                    begin = 1;
                }
                beginNumberText.Text = begin.ToString();
            }
            catch (Exception)
            {
                // if users input the wrong message, restorage the value
                beginNumberText.Text = "1";
            }
            this.RaiseSeverityRangeChanged();
        }

        private void EndUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int end = int.Parse(endNumberText.Text);
                end++;
                // Raising end cannot break the order; text that does not parse resets end to 10.
                if (end > 10)
                {
                    end = 10;
                }
                endNumberText.Text = end.ToString();
            }
            catch (Exception)
            {
                endNumberText.Text = "10";
            }
            this.RaiseSeverityRangeChanged();
        }

        private void EndDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // get value
                int end = int.Parse(endNumberText.Text);
                end--;
                if (end < 1)
                {
                    end = 1;
                }
                endNumberText.Text = end.ToString();

                // keep the order of beginNumber and endNumber
                int begin = int.Parse(beginNumberText.Text);
                // For example, begin 4 and end 4 become 3 and 3.
                if (begin > end)
                {
                    beginNumberText.Text = end.ToString();
                }
            }
            catch (Exception)
            {
                // if users input the wrong message, restorage the value
                beginNumberText.Text = "1";
                endNumberText.Text = "1";
            }
            this.RaiseSeverityRangeChanged();
        }

        private bool validateStringAsNumber(string text)
        {
            // Rejects any character other than a digit, '.' or '-'. Those two pass here but fail
            // int.Parse below, where the catch blocks them.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Handled set to true refuses the character. Deletions do not arrive through text input,
        /// so a box can still be emptied; the buttons then fail to parse and fall back to their
        /// reset values.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only allow input number
            if (!validateStringAsNumber(e.Text))
            {
                e.Handled = true;
                return;
            }

            // String prompt before user add end. e.g: "1" in textbox, input "0", the string prompt should be "10"
            var resultStr = formText(sender as TextBox, e.Text);

            // Only input the number from 1-10, can't input wrong number
            try
            {
                // For example, "1" followed by "0" gives 10 and is accepted; "2" followed by "0"
                // gives 20 and is refused.
                var num = int.Parse(resultStr);
                if (num < 1 || num > 10)
                {
                    e.Handled = true;
                }
                else
                {
                    // Adjust the begin number and end number at the same time. Keep the 
                    // begin number less than end number
                    if (sender == this.beginNumberText)
                    {
                        var end = int.Parse(endNumberText.Text);
                        if (num > end)
                        {
                            endNumberText.Text = num.ToString();
                        }
                        // The box still holds its old text during preview, so the new value is
                        // passed as num rather than read from the box.
                        this.SeverityRangeChanged(num.ToString(), endNumberText.Text);
                    }
                    else
                    {
                        var begin = int.Parse(beginNumberText.Text);
                        if (num < begin)
                        {
                            beginNumberText.Text = num.ToString();
                        }
                        this.SeverityRangeChanged(beginNumberText.Text, num.ToString());
                    }
                }
            }
            catch (Exception)
            {
                e.Handled = true;
            }
        }

        private string formText(TextBox textbox, string preview)
        {
            // Typing into a fully selected box replaces its text, e.g. "5" selected plus "7" gives
            // "7"; in every other case the character is assumed to go at the end, whatever the
            // caret position or partial selection.
            if (textbox.SelectionLength == textbox.Text.Length)
            {
                return preview;
            }

            return textbox.Text + preview;
        }
    }
}
