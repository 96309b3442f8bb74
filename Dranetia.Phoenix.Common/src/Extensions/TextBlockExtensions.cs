using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Measuring text as a text block would draw it.</summary>
    public static class TextBlockExtensions
    {
        /// <summary>The text laid out in the text block's font, size and direction.</summary>
        public static FormattedText GetFormattedText(this TextBlock textBlock, string text) =>
            new FormattedText(text ?? string.Empty, CultureInfo.CurrentUICulture, textBlock.FlowDirection,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize, textBlock.Foreground, VisualTreeHelper.GetDpi(textBlock).PixelsPerDip);
    }
}
