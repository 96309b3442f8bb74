using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A text box that takes digits only (typed or pasted).
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !IsNumeric(e.Text);
            base.OnPreviewTextInput(e);
        }

        private static void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            var text = e.DataObject.GetData(typeof(string)) as string;
            if (!IsNumeric(text))
            {
                e.CancelCommand();
            }
        }

        private static bool IsNumeric(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(char.IsDigit);
        }
    }
}
