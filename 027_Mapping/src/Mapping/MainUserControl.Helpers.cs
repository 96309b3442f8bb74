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
        /// Shows that the drawing is being loaded.
        /// </summary>
        private void ShowStoryBoard(DrawingAPI drawing)
        {
            busyIndicator.IsBusy = true;
            UpdateIndicatorText($"Loading {drawing?.name}...");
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
        /// Continuation of a background server job: a failed job is logged and the busy indicator is turned off.
        /// </summary>
        private void SessionExpiredHandling(Task task)
        {
            if (task.IsFaulted)
            {
                Util.Logger.Log("Server request failed", task.Exception?.GetBaseException());
                busyIndicator.BusyContent = "";
                busyIndicator.IsBusy = false;
            }
        }
    }
}
