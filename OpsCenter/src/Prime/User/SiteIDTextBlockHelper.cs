using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.User
{
    /// <summary>
    /// This class is used to dynamically trim a site id string.
    /// A site ID string keeps its first and last 9 characters; the middle is trimmed when space runs out.
    ///  
    /// The last string is bolded to indicate it is actually matching something and we aren't just chopping off the end.
    /// So we want to preserve the start and end of the string but allow the middle to trim.
    /// </summary>
    public class SiteIDTextBlockHelper
    {
        readonly ITextBlock _textblock;
        public SiteIDTextBlockHelper(ITextBlock textblock)
        {
            _textblock = textblock;
        }

        public void SetText(string untrimmedText, double availableWidth)
        {
            // Empty text leaves the existing inlines untouched.
            if (untrimmedText.HasValue())
            {
                var stringParts = SplitString(untrimmedText);
                var inlines = GetInlines(stringParts);
                DoTrim(untrimmedText, inlines, availableWidth);
            }
        }

        private List<string> SplitString(string untrimmedText)
        {
            // Keeps the first and last 9 characters; for a 25-character ID the parts are 0-8, 9-15
            // and 16-24.
            int start = 9;
            int end = untrimmedText.Length - 9;

            // We don't really don't want a center chunk of length <= 0 so we cheat and make that the start chunk instead
            List<string> stringParts;
            if (start < end)
            {
                stringParts = untrimmedText.SplitByIndex(start, end);
            }
            else if (end > 0)
            {
                // For 10 to 18 characters there is no middle; the text splits at Length - 9,
                // giving two parts and no trimming.
                stringParts = untrimmedText.SplitByIndex(end);
            }
            else
            {
                // Nine characters or fewer stay in one piece, shown bold.
                stringParts = new List<string>() { untrimmedText };
            }
            return stringParts;
        }

        private List<Inline> GetInlines(List<string> stringParts)
        {
            _textblock.Inlines.Clear();
            List<Inline> inlines = new List<Inline>();
            for (int i = 0; i <= stringParts.Count - 1; i++)
            {
                var item = stringParts[i];
                Inline inlineItem;
                // Only the last part is bold.
                if (i == stringParts.Count - 1)
                {
                    inlineItem = new Bold(new Run(item));
                }
                else
                {
                    inlineItem = new Run(item);
                }
                inlines.Add(inlineItem);
                _textblock.Inlines.Add(inlineItem);
            }
            return inlines;
        }

        private void DoTrim(string untrimmedText, List<Inline> inlines, double availableWidth)
        {
            //Trimming is currently only implemented for the 3-chunk case (start, middle, bolded end)            
            Run run = null;
            // Only the three-part case has a middle run that can be shortened.
            if (inlines.Count == 3)
            {
                run = inlines[1] as Run;
            }
            if (run != null)
            {
                string chunk = run.Text;                
                _textblock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // The tooltip carries the full text only when it does not fit.
                _textblock.ToolTip = _textblock.DesiredSize.Width > availableWidth ? untrimmedText : null;
                while (_textblock.DesiredSize.Width > availableWidth)
                {
                    // Each pass drops one character at the center and shows "..." there; the chunk
                    // itself never holds the ellipsis, so repeated passes do not stack it.
                    var middle = chunk.Length / 2;
                    if (middle > 0)
                    {
                        chunk = chunk.Remove(middle, 1);
                        run.Text = chunk.Insert(middle, "...");
                        _textblock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    }
                    else
                    {
                        // Once the middle is down to a single character only "..." remains, even
                        // if the text still overflows.
                        run.Text = "...";
                        break;
                    }
                }
            }
        }
    }
}
