using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Mapping.Serenity;

namespace Mapping
{
    /// <summary>
    /// Members of the main control that its other pieces call and that none of them holds.
    /// </summary>
    public partial class MainUserControl
    {
        /// <summary>
        /// Loads every page of the drawing's markers and returns them.
        /// </summary>
        private async Task<List<MarkerAPI>> GetMarkersAsync(DrawingAPI drawing)
        {
            await LoadDrawingMarkers(CancellationToken.None, drawing);
            lock (_allDrawingMarkersLockObject)
            {
                return drawing != null && allDrawingMarkers.TryGetValue(drawing.id, out var found) ? found.ToList() : new List<MarkerAPI>();
            }
        }

        /// <summary>
        /// Shows that the drawing is being loaded, in the message that closes itself (AutoCloseAnimation): its callers
        /// never clear the busy indicator, so this leaves it alone.
        /// </summary>
        private void ShowStoryBoard(DrawingAPI drawing)
        {
            ShowMessage($"Loading {drawing?.name}...", null);
        }

        /// <summary>
        /// A popup (the camera's or the camera list's) shown again at an unchanged size gets no size change to end its
        /// parking off screen (_flikkeringCount), so once it is laid out it is placed at the size it has.
        /// </summary>
        private void PlaceOnceLaidOut(popUpChild shown, Action<System.Windows.Size> place)
        {
            if (_flikkeringCount > 0)
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                {
                    if (_flikkeringCount > 0 && shown.IsVisible)
                    {
                        _flikkeringCount = 0;
                        place(shown.SampleRectangle.RenderSize);
                    }
                }));
        }

        /// <summary>
        /// The tags in alphabetical order, the new tag among them.
        /// </summary>
        private ObservableCollection<string> moveAllTagItems(ObservableCollection<string> tags, string newTag)
        {
            var all = tags.Contains(newTag) ? tags : tags.Concat(new[] { newTag });
            return new ObservableCollection<string>(all.OrderBy(t => t, System.StringComparer.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// After a drag-sort of the floor list, whose drop handler saves the new order, the map list (AvailableMaps)
        /// takes that order too: adding or deleting a map sends the map list's order back to the server.
        /// </summary>
        private void dtgFloorSelectList_ItemsRearranged(object sender, EventArgs e)
        {
            var maps = MapViewModel.Instance.AvailableMaps;
            var index = 0;
            foreach (DrawingAPI drawing in dtgFloorSelectList.ItemsSource)
            {
                var at = maps.IndexOf(drawing);
                if (at >= 0)
                {
                    maps.Move(at, index++);
                }
            }
        }
    }
}
