using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// The filter box above a list: a hint text box that Escape clears.
    /// </summary>
    public class FilterTextBox : HintTextBox
    {
        public FilterTextBox()
        {
            Hint = "Filter";
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape && !string.IsNullOrEmpty(Text))
            {
                Clear();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
