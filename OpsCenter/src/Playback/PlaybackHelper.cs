using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Playback
{
    public static class PlaybackHelper
    {
        /// <summary>
        /// Based on the supplied information, re-align the playback controls side by side in the
        /// 2nd row of the investigation playback bar.
        /// </summary>
        /// <param name="rightMostPanel">The WPF framework elements on the right</param>
        /// <param name="timeJumpBar">Time jump bar</param>
        /// <param name="parentWrapper">The border wrapper</param>
        /// <param name="vcrBar">The vcr controls</param>
        /// <param name="leftColumn">The left column in the grid</param>
        /// <param name="rightColumn">The right column in the grid</param>
        public static void HandlePlaybackControlSizes(TimeJumpBar timeJumpBar,
            FrameworkElement rightMostPanel, Border parentWrapper, UserControl vcrBar, ColumnDefinition leftColumn,
            ColumnDefinition rightColumn)
        {
            // An workaround to disable the dynamic resizing when the cell is being panned.
            if (timeJumpBar.MinWidth < timeJumpBar.ActualWidth)
            {
                // MinWidth only ever grows to the widest width seen, so the jump bar never shrinks
                // once laid out.
                timeJumpBar.MinWidth = timeJumpBar.ActualWidth;
            }

            var rightRegionWidth = rightMostPanel.ActualWidthWithMargins() + timeJumpBar.ActualWidthWithMargins();
            // Zero width means the right-hand controls are not measured yet, so the columns are
            // left as they are.
            if (rightRegionWidth == 0)
            {
                return;
            }

            var leftRegionWidth = parentWrapper.ActualWidthMinusPadding();
            var leftRightPanelWidth = leftRegionWidth - vcrBar.ActualWidthWithMargins();
            // Space left after the VCR bar is split evenly. For example, 600 wide with a 200 VCR
            // bar gives 200 on each side.
            double rightWidth = leftRightPanelWidth/2.0;
            double leftWidth = rightWidth;

            // If the right controls need more than half, the right side takes what it needs and
            // the left gets the rest, never less than 0. With a right side of 250, the left is 600
            // - 200 - 250 = 150.
            if (rightWidth < rightRegionWidth)
            {
                rightWidth = rightRegionWidth;
                leftWidth = leftRegionWidth - vcrBar.ActualWidthWithMargins() - rightWidth;

                if (leftWidth < 0)
                {
                    leftWidth = 0;
                }
            }

            leftColumn.Width = new GridLength(leftWidth);
            rightColumn.Width = new GridLength(rightWidth);
        }

        /// <summary>
        /// Adjust investigation bar according to control orientation
        /// </summary>
        /// <param name="vcrBar"></param>
        /// <param name="timeJumpBar"></param>
        /// <param name="timeStamp"></param>
        /// <param name="leftColumnPanel"></param>
        /// <param name="rightColumnPanel"></param>
        /// <param name="parentGrid"></param>
        /// <param name="secondRow"></param>
        /// <param name="availableWidth"></param>
        /// <param name="maxOneRowWidth"></param>
        /// <param name="currentRowCount"></param>
        /// <returns></returns>
        public static int AdjustInvestigationControlBarRows(
            UserControl vcrBar, TimeJumpBar timeJumpBar, TextBlock timeStamp,
            Grid leftColumnPanel, Grid rightColumnPanel,
            Grid parentGrid, RowDefinition secondRow,
            double availableWidth, double maxOneRowWidth,
            int currentRowCount)
        {
            // A width equal to the one-row maximum already switches to two rows.
            if (availableWidth <= maxOneRowWidth)
            {
                // reorient playback controls on 2 rows
                if (currentRowCount == 1)
                {
                    Log.Debug("Go & Adjust 2-line");
                    secondRow.Height = new GridLength(24);

                    // voodoo alignment
                    timeJumpBar.SetValue(Grid.ColumnProperty, 0);
                    timeJumpBar.SetValue(Grid.ColumnSpanProperty, 5);
                    timeJumpBar.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);

                    // The timestamp is detached from the right panel before it is added to the
                    // parent grid, because an element can have only one logical parent.
                    rightColumnPanel.Children.Remove(timeStamp);
                    timeStamp.SetValue(Grid.RowProperty, 1);
                    timeStamp.SetValue(Grid.ColumnProperty, 2);
                    timeStamp.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
                    parentGrid.Children.Add(timeStamp);

                    //voodoo alignment ended

                    Grid.SetRow(leftColumnPanel, 1);
                    Grid.SetColumn(leftColumnPanel, 0);
                    Grid.SetColumnSpan(leftColumnPanel, 2);

                    currentRowCount = 2;
                }
            }
            else
            {
                // reorient playback controls on 1 row
                if (currentRowCount == 2)
                {
                    Log.Debug("Go & Adjust 1-line");
                    secondRow.Height = GridLength.Auto;

                    // voodoo alignment
                    timeJumpBar.SetValue(Grid.ColumnProperty, 1);
                    timeJumpBar.SetValue(Grid.ColumnSpanProperty, 1);
                    timeJumpBar.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);

                    // This undoes the two-row move in reverse. The timestamp must be removed from
                    // the parent grid before it goes back into the right panel.
                    parentGrid.Children.Remove(timeStamp);
                    timeStamp.SetValue(Grid.RowProperty, 0);
                    timeStamp.SetValue(Grid.ColumnProperty, 3);
                    timeStamp.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                    rightColumnPanel.Children.Add(timeStamp);
                    //voodoo alignment ended

                    Grid.SetRow(leftColumnPanel, 0);
                    Grid.SetColumn(leftColumnPanel, 0);
                    Grid.SetColumnSpan(leftColumnPanel, 1);

                    currentRowCount = 1;
                }
            }

            return currentRowCount;
        }
    }
}
