/*
 * Draws each bookmark twice on the playback scrubber: as a BookmarkIcon on the expanded canvas and
 * as a thin Rectangle on the collapsed canvas, both placed by converting the bookmark time to
 * pixels through the scrubber. DrawBookmarks decides whether to wipe both canvases and redraw, or
 * to keep existing icons. When it keeps them, RedrawBookmark moves each icon that still matches a
 * current bookmark and removes the rest. DrawBookmark then creates new pairs only for bookmarks
 * that were not reused. An icon and its rectangle are paired through the bookmark Id held in the
 * rectangle's Tag.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// Helper that handles drawing of bookmarks to the playback scrubber.
    /// </summary>
    public class BookmarkDrawHelper : ScrubberHelperUI
    {
        #region fields
        /// <summary>
        /// Pixel sizes shared by DrawBookmark and RedrawBookmark. Unlocked icons are centred on the
        /// bookmark time using half of these widths, so a 10-pixel icon starts 5 pixels left of the
        /// time.
        /// </summary>
        private static double _EXPANDED_ICON_WIDTH = 10;
        private static double _EXPANDED_ICON_HEIGHT = 12;        
        private static double _EXPANDED_LOCKED_ICON_HEIGHT = 10;
        private static double _COLLAPSED_ICON_WIDTH = 2;

        /// <summary>
        /// The expanded canvas holds only BookmarkIcon children and the collapsed canvas holds
        /// their Rectangle partners. DrawBookmarks and RedrawBookmark find them by type and Tag, so
        /// other element types added here would be ignored.
        /// </summary>
        private readonly Canvas _expandedCanvas;
        private readonly Canvas _collapsedCanvas;

        private readonly Brush _collapseBookmarkFillBrush;

        private readonly IBookmarkManager _bookmarkManager;

        #endregion

        #region initialization

        /// <summary>
        /// Caches the scrubber's two bookmark canvases and the collapsed fill brush once, so each
        /// redraw does no resource lookups.
        /// </summary>
        public BookmarkDrawHelper(PlaybackScrubberV2 playbackScrubber, IBookmarkManager bookmarkManager) : base(playbackScrubber)
        {
            _expandedCanvas = playbackScrubber.bookmarksExpandedCanvas;
            _collapsedCanvas = playbackScrubber.bookmarksCollapsedCanvas;

            _collapseBookmarkFillBrush = FindResource("ScrubberCollapseBookmarkFillBrush") as Brush;

            _bookmarkManager = bookmarkManager;
        }

        #endregion

        #region methods

        /// <summary>
        /// Draw all bookmarks
        /// </summary>
        internal void DrawBookmarks(bool cacheBookmarks = false)
        {
            if (ViewModel == null || ViewModel.Bookmarks == null)
            {
                return;
            }

            // The values are copied into a new list so that adding the temporary bookmark and
            // removing reused ones below does not touch ViewModel.Bookmarks.
            List<BookmarkModel> bookmarks = ViewModel.Bookmarks.Values.ToList();

            BookmarkModel temporaryBookmark = null;

            if (ViewModel.DataSourceViewModel != null)
            {
                // Only the first temporary bookmark is drawn. Any others in the collection are
                // ignored.
                temporaryBookmark = ViewModel.DataSourceViewModel.TemporaryBookmarks.FirstOrDefault();
                if (temporaryBookmark != null)
                {
                    bookmarks.Add(temporaryBookmark);
                }
            }

            // A temporary bookmark forces the reuse path even when cacheBookmarks is false, so
            // existing icons are kept rather than cleared. On this path every existing icon is
            // checked: matches are moved in place, and those that fail are removed by
            // RedrawBookmark.
            if (cacheBookmarks || temporaryBookmark != null)
            {
                List<BookmarkIcon> children = _expandedCanvas.Children.OfType<BookmarkIcon>().ToList();

                int removed = 0;
                foreach (BookmarkIcon child in children)
                {
                    if (RedrawBookmark(child, bookmarks))
                    {
                        removed++;

                        // pop that utilized bookmark
                        try
                        {
                            BookmarkModel childBookmark = ((BookmarkIconViewModel)child.DataContext).Bookmark;
                            // Taking the reused bookmark out of the list keeps the final ForEach
                            // from drawing a second icon for it. A failed redraw leaves the
                            // bookmark in the list, so it is drawn afresh as a new icon.
                            bookmarks.Remove(childBookmark);
                        }
                        catch (Exception ex)
                        {
                            Log.DebugException(ex);
                        }
                    }
                }
            }
            else
            {
                // With no reuse, both canvases are emptied, so every bookmark in the list is drawn
                // new by the ForEach below.
                Clear();
            }

            // remaining bookmarks need to be drawn
            bookmarks.ForEach((bookmark) => DrawBookmark(bookmark));
        }

        /// <summary>
        /// Draw the given bookmark on the scrubber.
        /// </summary>
        private void DrawBookmark(BookmarkModel bookmark)
        {
            if (ViewModel == null || PlaybackScrubber == null || bookmark == null)
            {
                return;
            }

            try
            {
                BookmarkIcon icon = new BookmarkIcon();
                // Example: a time at pixel 200 gives an unlocked icon spanning 195 to 205. Its
                // collapsed rectangle spans 199 to 201.
                double middle = PlaybackScrubber.DateTimeToPixel(bookmark.Time);
                double left = middle - (_EXPANDED_ICON_WIDTH / 2);
                double right = middle + (_EXPANDED_ICON_WIDTH / 2);

                // A locked bookmark with both lock bounds set becomes a bar from the lock start
                // pixel to the lock end pixel, at least MinWidth wide and 10 pixels tall. Without
                // both bounds it is drawn as an ordinary icon.
                if (bookmark.IsLocked && bookmark.Lock.TimeRange.Start.HasValue &&
                    bookmark.Lock.TimeRange.End.HasValue)
                {
                    left = PlaybackScrubber.DateTimeToPixel(bookmark.Lock.TimeRange.Start.Value);
                    right = PlaybackScrubber.DateTimeToPixel(bookmark.Lock.TimeRange.End.Value);

                    icon.Width = Math.Max(icon.MinWidth, right - left);
                    icon.Height = _EXPANDED_LOCKED_ICON_HEIGHT;
                }
                else
                {
                    icon.Width = _EXPANDED_ICON_WIDTH;
                    icon.Height = _EXPANDED_ICON_HEIGHT;
                }

                Canvas.SetLeft(icon, left);
                Canvas.SetTop(icon, 0);

                // RedrawBookmark and DrawBookmarks read the bookmark back from this DataContext,
                // so it must stay a BookmarkIconViewModel.
                icon.DataContext = new BookmarkIconViewModel(bookmark, _bookmarkManager);
                _expandedCanvas.Children.Add(icon);

                // minimized rectangle version
                Rectangle minimized = new Rectangle();
                // RedrawBookmark finds this rectangle again by comparing Tag with the bookmark Id
                // as a string.
                minimized.Tag = bookmark.Id;
                left = middle - (_COLLAPSED_ICON_WIDTH / 2);
                right = middle + (_COLLAPSED_ICON_WIDTH / 2);
                Canvas.SetLeft(minimized, left);
                Canvas.SetTop(minimized, 0);
                minimized.Width = _COLLAPSED_ICON_WIDTH;
                // The collapsed mark always fills the full height of the collapsed canvas.
                minimized.Height = _collapsedCanvas.Height;

                minimized.Fill = _collapseBookmarkFillBrush;

                _collapsedCanvas.Children.Add(minimized);
            }
            catch (Exception ex)
            {
                // Failures are caught per bookmark, so one bad bookmark does not stop the rest
                // from being drawn.
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Moves an existing icon and its collapsed rectangle to the current scale and returns
        /// true; otherwise removes them and returns false. Missing bookmark data, a bookmark no
        /// longer in the current set, a missing rectangle or a time outside StartRange..EndRange
        /// all count as failure.
        /// </summary>
        private bool RedrawBookmark(BookmarkIcon bookmarkIcon, List<BookmarkModel> currentBookmarks)
        {
            bool redraw = true;

            // An icon without a BookmarkIconViewModel cannot be matched to a bookmark. It is left
            // on the canvas and reported as not redrawn.
            if (bookmarkIcon == null || !(bookmarkIcon.DataContext is BookmarkIconViewModel))
            {
                return false;
            }

            BookmarkModel bookmark = ((BookmarkIconViewModel)bookmarkIcon.DataContext).Bookmark;
            Rectangle minimized = null;

            // find corresponding bookmark rectangle
            if (bookmark == null)
            {
                redraw = false;
            }
            else
            {
                // Looks up the partner rectangle whose Tag equals this bookmark's Id. The first
                // match wins if there are duplicates.
                minimized = _collapsedCanvas.Children.OfType<Rectangle>()
                .FirstOrDefault((rect) => string.Equals(rect.Tag as string, bookmark.Id));

                // Contains uses the bookmark's equality, so an icon whose bookmark object has been
                // replaced in the set fails here. Times outside the StartRange..EndRange window
                // also fail.
                if (minimized == null || !currentBookmarks.Contains(bookmark) || bookmark.Time > ViewModel.EndRange || bookmark.Time < ViewModel.StartRange)
                {
                    redraw = false;
                }
                else
                {
                    double middle = PlaybackScrubber.DateTimeToPixel(bookmark.Time);
                    double left = middle - (_EXPANDED_ICON_WIDTH / 2);
                    double right = middle + (_EXPANDED_ICON_WIDTH / 2);

                    if (bookmark.IsLocked && bookmark.Lock.TimeRange.Start.HasValue &&
                        bookmark.Lock.TimeRange.End.HasValue)
                    {
                        left = PlaybackScrubber.DateTimeToPixel(bookmark.Lock.TimeRange.Start.Value);
                        right = PlaybackScrubber.DateTimeToPixel(bookmark.Lock.TimeRange.End.Value);

                        bookmarkIcon.Width = Math.Max(bookmarkIcon.MinWidth, right - left);
                        bookmarkIcon.Height = _EXPANDED_LOCKED_ICON_HEIGHT;
                    }
                    else
                    {
                        bookmarkIcon.Width = _EXPANDED_ICON_WIDTH;
                        bookmarkIcon.Height = _EXPANDED_ICON_HEIGHT;
                    }

                    Canvas.SetLeft(bookmarkIcon, left);

                    // Only the rectangle's position is updated. Its width and height stay as
                    // DrawBookmark set them.
                    left = middle - (_COLLAPSED_ICON_WIDTH / 2);
                    Canvas.SetLeft(minimized, left);
                }
            }

            if (!redraw)
            {
                // Removing the icon and its rectangle together keeps the two canvases paired when
                // a bookmark is dropped.
                _expandedCanvas.Children.Remove(bookmarkIcon);

                if (minimized != null)
                {
                    _collapsedCanvas.Children.Remove(minimized);
                }
            }

            return redraw;
        }

        /// <summary>
        /// Remove all bookmarks from the scrubber
        /// </summary>
        private void Clear()
        {
            _expandedCanvas.Children.Clear();
            _collapsedCanvas.Children.Clear();
        }

        #endregion
    }
}
