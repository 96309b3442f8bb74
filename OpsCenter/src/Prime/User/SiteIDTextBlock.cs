/*
 * Center-trimmed text block that hands its layout to SiteIDTextBlockHelper, exposing itself
 * through ITextBlock so the helper can add inlines, measure and set the tooltip.
 */
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public class SiteIDTextBlock : CenterTrimmedTextBlock, ITextBlock
    {
        readonly SiteIDTextBlockHelper _helper;
        public SiteIDTextBlock()
        {
            _helper = new SiteIDTextBlockHelper(this);
        }

        ICollection<Inline> ITextBlock.Inlines { get { return Inlines; } }

        /// <summary>
        /// The helper splits the text, bolds the last chunk and shortens the middle chunk until the
        /// text fits the available width.
        /// </summary>
        protected override void SetText(double availableWidth)
        {
            _helper.SetText(UntrimmedText, availableWidth);
        }

        Size ITextBlock.DesiredSize { get { return DesiredSize; } }

        object ITextBlock.ToolTip { get { return ToolTip; } set { ToolTip = value; } }

        /// <summary>
        /// Explicit implementation that forwards to the base Measure.
        /// </summary>
        void ITextBlock.Measure(Size size)
        {
            base.Measure(size);
        }
    }
}
