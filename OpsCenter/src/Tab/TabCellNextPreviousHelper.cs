/*
 * Steps the selected tab cell to the next or previous video data source, taking candidates from
 * the security manager's last data source request results in Number order and wrapping around at
 * either end. The first request loads one step at once and starts a 700 ms one-shot timer. Further
 * requests on the same cell while the timer runs only restart it and are counted; when it elapses
 * they are applied as one jump from the cell's then-current source. A request from another cell,
 * or CancelIfCellChanged with another index, drops the pending jump.
 */
using Dranetia.Phoenix.UI.Cell;
using System;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using System.Linq;
using System.Timers;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tab
{
    public class TabCellNextPreviousHelper
    {
        private readonly ISecurityManager _securityManager;
        /// <summary>
        /// AutoReset is false, so Enabled marks an open batching window. Elapsed runs on a
        /// thread-pool thread because no SynchronizingObject is set.
        /// </summary>
        private readonly Timer _actionTimer;
        /// <summary>
        /// Requests made on the same cell while the timer was running; the first request of a burst
        /// isn't counted because it loads immediately.
        /// </summary>
        private int _additionalInvokes;
        private TabViewModel TabViewModel { get; }

        /// <summary>
        /// Read only when the constructor creates the timer, so later changes don't alter its
        /// interval.
        /// </summary>
        public double PeriodMs { get; set; } = 700;

        /// <summary>
        /// Index of the cell that made the last request; starting at 99 means a first request from
        /// any other index takes the new-cell path.
        /// </summary>
        private int _lastNPCellIndex = 99;

        public TabCellNextPreviousHelper(TabViewModel tabViewModel, ISecurityManager securityManager)
        {
            _securityManager = securityManager;
            TabViewModel = tabViewModel;
            _actionTimer = new Timer(PeriodMs) { AutoReset = false };
            _actionTimer.Elapsed += actionTimer_Elapsed;
            _actionTimer.Enabled = false;
        }

        public void LoadNextDataSource()
        {
            LoadNextOrPrevousSourceRequest(true);
        }

        public void LoadPreviousDataSource()
        {
            LoadNextOrPrevousSourceRequest(false);
        }

        /// <summary>
        /// Stopping the timer drops the batched jump, since Elapsed then never fires.
        /// </summary>
        public void CancelIfCellChanged(int cellIndex)
        {
            if (cellIndex != _lastNPCellIndex)
            {
                _actionTimer.Stop();
                _actionTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the source skip places after currentDataSourceId in ascending Number order,
        /// ignoring numbers of 0 or less, and restarts from 0 with the remainder when skip runs
        /// past the end. With numbers 3, 5, 8 and current 5, skip 0 gives 8, skip 1 wraps to 3 and
        /// skip 2 gives 5. The recursion ends because, starting from 0, the list holds every
        /// candidate.
        /// </summary>
        private ISerDataSource FindNextDataSource(int currentDataSourceId, int skip)
        {
            var restul = _securityManager.Repository.LastDataSourceRequestResults.Where(ds => ds.Number > 0)
                .ToList();
            if (restul.Count == 0)
            {
                return null;
            }

            var list = restul.Where(ds => ds.Number > currentDataSourceId).OrderBy(ds => ds.Number).ToList();

            if (skip >= list.Count)
            {
                return FindNextDataSource(0, skip - list.Count);
            }
            return list[skip];
        }

        /// <summary>
        /// Mirror of FindNextDataSource in descending order; current 0 and the wrap both start from
        /// int.MaxValue. With 3, 5, 8 and current 3, skip 0 wraps to 8 and skip 1 gives 5.
        /// </summary>
        private ISerDataSource FindPreviousDataSource(int currentDataSourceId, int skip)
        {
            if (currentDataSourceId == 0)
                currentDataSourceId = int.MaxValue;
            var restul = _securityManager.Repository.LastDataSourceRequestResults.Where(ds => ds.Number > 0)
                .ToList();
            if (restul.Count == 0)
            {
                return null;
            }
            var list = restul.Where(ds => ds.Number < currentDataSourceId && ds.Number != 0).OrderByDescending(ds => ds.Number).ToList();
            if (skip >= list.Count)
            {
                return FindPreviousDataSource(int.MaxValue, skip - list.Count);
            }
            return list[skip];
        }

        private void actionTimer_Elapsed(object sender, EventArgs e)
        {
            if (_additionalInvokes > 0)
            {
                // The burst's first request already moved one step, so the skip is the count minus
                // one: three extra requests give skip 2, the third source past the one the cell
                // shows when the timer fires.
                var skip = _additionalInvokes - 1;
                // If the cell cannot change sources don't bother sending the camera details
                if (TabViewModel?.OnPerformingUserPlaybackAction(TabViewModel?.FindSelected(),
                        UserPlaybackAction.AssigningCellDataSource) ?? true)
                {
                    try
                    {
                        // A null cell makes the action look up the cell selected now; the
                        // direction is that of the last request, even if the burst mixed next and
                        // previous.
                        _loadDataSourceAction.Invoke(null, skip);
                    }
                    catch (NullReferenceException ex)
                    {
                        Log.Error("Error executing LastDataSourceAction", ex);
                    }
                }
            }

            // Reset after every elapse, whether or not a load ran.
            _additionalInvokes = 0;
        }

        /// <summary>
        /// The direction is stored before the CanChangeSources check, so it is replaced even when
        /// the cell can't change sources.
        /// </summary>
        private void LoadNextOrPrevousSourceRequest(bool next)
        {
            var cellViewModelBase = TabViewModel.FindSelected();
            if (cellViewModelBase == null)
            {
                Log.Error("Could not find selected cell.");
                return;
            }

            if (next)
            {
                _loadDataSourceAction = FindAndLoadNextDataSource;
            }
            else
            {
                _loadDataSourceAction = FindAndLoadPreviousDataSource;
            }

            if (cellViewModelBase.CanChangeSources())
            {
                var cellIndex = TabViewModel.CellViewModels.IndexOf(cellViewModelBase);
                // A different cell from last time starts a fresh burst: count reset, timer
                // restarted, and one step loaded immediately below.
                if (cellIndex != _lastNPCellIndex)
                {
                    _additionalInvokes = 0;
                    _lastNPCellIndex = cellIndex;
                    _actionTimer.Stop();
                    _actionTimer.Start();
                }
                else
                {
                    // Same cell inside the window: only count the request and push the timer back;
                    // nothing loads until it elapses.
                    if (_actionTimer.Enabled)
                    {
                        _actionTimer.Stop();
                        _additionalInvokes++;
                        _actionTimer.Start();
                        return;
                    }

                    // Same cell after the window closed: start a new burst with an immediate load.
                    _additionalInvokes = 0;
                    _actionTimer.Start();
                }

                // The ?? true lets the load go ahead when TabViewModel is null.
                if (TabViewModel?.OnPerformingUserPlaybackAction(cellViewModelBase, UserPlaybackAction.AssigningCellDataSource) ?? true)
                {
                    _loadDataSourceAction.Invoke(cellViewModelBase, 0);
                }
            }
        }

        private void FindAndLoadNextDataSource(CellViewModelBase cellViewModelBase, int skip = 0)
        {
            cellViewModelBase = cellViewModelBase ?? TabViewModel.FindSelected();
            if (cellViewModelBase == null)
            {
                Log.Info($"Load cancelled, cell view model is null");
                return;
            }

            ISerDataSource serDataSource = null;
            ISerDataSource currentDataSource = null;
            if (cellViewModelBase is VideoCellViewModelBase)
            {
                currentDataSource = ((VideoCellViewModelBase)cellViewModelBase).DataSource;
            }

            if (currentDataSource != null)
            {
                // A source without a Number counts as -1, so next starts at the lowest number and
                // previous wraps to the highest.
                var currentDataSourceId = currentDataSource.Number ?? -1;
                serDataSource = FindNextDataSource(currentDataSourceId, skip);
                // When the wrap lands back on the current source (e.g. 5 with 3, 5, 8 and skip 2),
                // nothing is loaded.
                if (serDataSource?.Number == currentDataSourceId)
                {
                    serDataSource = null;
                }
            }
            else
            {
                // Non-video cells and video cells without a source start from 0, so skip 0 picks
                // the lowest number.
                serDataSource = FindNextDataSource(0, skip);
            }

            if (serDataSource != null)
            {
                cellViewModelBase.ParentTabViewModel.LoadVideo(new LoadVideoParameter(serDataSource, cellViewModelBase, true, null, true));
            }
        }

        private void FindAndLoadPreviousDataSource(CellViewModelBase cellViewModelBase, int skip = 0)
        {
            cellViewModelBase = cellViewModelBase ?? TabViewModel.FindSelected();
            if (cellViewModelBase == null)
            {
                Log.Info($"Load cancelled, cell view model is null");
                return;
            }

            ISerDataSource serDataSource = null;
            ISerDataSource currentDataSource = null;
            if (cellViewModelBase is VideoCellViewModelBase)
            {
                currentDataSource = ((VideoCellViewModelBase)cellViewModelBase).DataSource;
            }

            if (currentDataSource != null)
            {
                var currentDataSourceId = currentDataSource.Number ?? -1;
                serDataSource = FindPreviousDataSource(currentDataSourceId, skip);
                if (serDataSource?.Number == currentDataSourceId) // Roll around
                {
                    serDataSource = null;
                }
            }
            else
            {
                // From 0, FindPreviousDataSource starts at int.MaxValue, so skip 0 picks the
                // highest number.
                serDataSource = FindPreviousDataSource(0, skip);
            }

            if (serDataSource != null)
            {
                cellViewModelBase.ParentTabViewModel.LoadVideo(new LoadVideoParameter(serDataSource, cellViewModelBase, true, null, true));
            }
        }

        /// <summary>
        /// Set by every request and also used by the timer's batched call.
        /// </summary>
        private Action<CellViewModelBase, int> _loadDataSourceAction;
    }
}
