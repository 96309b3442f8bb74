/*
 * Extension helpers for measuring text. The typeface, font size and brush come from the
 * TextElement values that an element inherits. GetTypeface and CreateFormattedText build a
 * FormattedText with those settings, and MeasureText returns the width and height it would take
 * up. Inflate and Deflate grow or shrink a Size by a Thickness, for example to add padding around
 * measured text.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Core
{
    public static class TextFormatterFactory
    {
        public static FormattedText CreateFormattedText(this DependencyObject visualParent, string text)
        {
            // Uses the current culture, left-to-right flow and Display formatting mode, so results
            // match text drawn with those settings.
            return new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                visualParent.GetTypeface(),
                TextElement.GetFontSize(visualParent),
                TextElement.GetForeground(visualParent),
                null,
                TextFormattingMode.Display);
        }

        /// <summary>
        /// The result is not clamped. WPF's Size rejects negative dimensions, so the thickness must
        /// fit: a width of 10 with left 8 and right 4 would be −2.
        /// </summary>
        public static Size Deflate(this Size size, Thickness thickness)
        {
            return new Size(
                size.Width - thickness.Left - thickness.Right,
                size.Height - thickness.Top - thickness.Bottom);
        }

        public static Typeface GetTypeface(this DependencyObject visualParent)
        {
            return new Typeface(
                TextElement.GetFontFamily(visualParent),
                TextElement.GetFontStyle(visualParent),
                TextElement.GetFontWeight(visualParent),
                TextElement.GetFontStretch(visualParent));
        }

        public static Size Inflate(this Size size, Thickness thickness)
        {
            return new Size(
                size.Width + thickness.Left + thickness.Right,
                size.Height + thickness.Top + thickness.Bottom);
        }

        public static Size Size(this FormattedText formattedText)
        {
            // Uses the width including trailing whitespace, so "ab " measures wider than "ab".
            return new Size(
                formattedText.WidthIncludingTrailingWhitespace,
                formattedText.Height);
        }

        public static Size SizeWithMargin(this FormattedText formattedText, Thickness margin)
        {
            // Adds left and right margins to the width and top and bottom margins to the height.
            return formattedText.Size().Inflate(margin);
        }
        public static Size MeasureText(this DependencyObject visualParent, string text)
        {
            return visualParent.CreateFormattedText(text).Size();
        }
    }
}
