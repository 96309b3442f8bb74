using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Fitting text into the views that show it.</summary>
    public static class ViewExtensions
    {
        private const string Ellipsis = "...";

        /// <summary>
        /// Shows the text in the text block, with characters taken out of its middle (in their place "...") until it
        /// fits the width; returns the shown text as the block lays it out.
        /// </summary>
        public static FormattedText CenterTrimText(TextBlock textBlock, string text, double maxWidth)
        {
            string shown = text ?? string.Empty;
            FormattedText formatted = textBlock.GetFormattedText(shown);
            string rest = shown;
            while (formatted.Width > maxWidth && rest.Length > 1)
            {
                int middle = rest.Length / 2;
                rest = rest.Remove(middle, 1);
                shown = rest.Insert(middle, Ellipsis);
                formatted = textBlock.GetFormattedText(shown);
            }

            textBlock.Text = shown;
            return formatted;
        }
    }
}
