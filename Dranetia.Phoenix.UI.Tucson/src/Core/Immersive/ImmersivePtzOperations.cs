using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Functional.Option;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    /// <summary>A modified version of the standard ptz operations, with specialized controls
    /// for the four-pane layout.</summary>
    public class ImmersivePtzOperations : ImmersivePtzOperationsCore, IDisposable, IImmersivePtzOperations
    {
        private const double ZOOM_INCREMENT = 0.1;

        private static readonly TimeSpan SIZE_CHANGED_INTERVAL = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan ZOOM_LEVEL_POLL_FREQUENCY = TimeSpan.FromSeconds(0.5d);

        /// <summary> The default values to use if the divider positions cannot be queried. </summary>
        public static readonly DividerValues DEFAULT_DIVIDER_VALUES = DividerValues.CreateBuilder()
            .SetPercentHeightOfDivider(0.01)
            .SetPercentToCenterOfDivider(0.5)
            .SetIsPositionDynamic(true)
            .Build();

        private DividerValues _cachedDividerValues;

        private readonly Subject<bool> _positionObservable = new Subject<bool>();
        private IDisposable _positionPollSubscription = Disposable.Empty;
        private IDisposable _sizeChangedSubscription = Disposable.Empty;

        private readonly SemaphoreSlim _subscribeSemaphore = new SemaphoreSlim(1);

        private Coordinates _lastRequestedCoordinates;

        /// <summary>
        /// The ptz coordinates recorded most recently when the position observable was notified.
        /// </summary>
        private Coordinates RestoreCoordinates
        {
            get => _lastRequestedCoordinates;
            set
            {
                _lastRequestedCoordinates = value;

                Log.Debug($"Stored coordinates: " +
                               $"{_lastRequestedCoordinates?.ToFriendlyString() ?? "(null)"}");         
            }
        }

        /// <summary>
        /// Gets the current "zoom level" of the immersive camera by accessing
        /// the last requested ptz position.
        /// </summary>
        /// <returns>If nothing was recorded, returns 0, otherwise returns the recorded z-value</returns>
        public double CurrentZoomLevel => RestoreCoordinates?.Z ?? 0;

        /// <summary>
        /// Gets the current divider values if possible, otherwise
        /// gets the <see cref="DEFAULT_DIVIDER_VALUES"/> for the panoramic and
        /// immersive configuration.
        /// </summary>
        public DividerValues CurrentDividerValues
        {
            get
            {
                // When nothing is cached yet, the read starts an asynchronous fetch and returns at
                // once. The first reads get the defaults until the fetch fills the cache.
                if (_cachedDividerValues is null)
                {
                    GetDividerValues().RunAsync();
                }
                // With the defaults the divider centre is 0.5 and its height is 0.01, so the top
                // pane spans 0 to 0.495 and the bottom pane spans 0.505 to 1.
                return _cachedDividerValues ?? DEFAULT_DIVIDER_VALUES;
            }
        }

        public ImmersivePtzOperations(IHaveTucsonController tucsonControllerSource) :
            base(tucsonControllerSource) => GetDividerValues().RunAsync();

        private void ListenToSizeChanges(SizeChangedEventHandler eventHandler)
        {
            var controller = TucsonController;
            if (controller != null)
            {
                controller.SizeChanged += eventHandler;
            }
        }

        private void StopListeningToSizeChanges(SizeChangedEventHandler eventHandler)
        {
            var controller = TucsonController;
            if (controller != null)
            {
                controller.SizeChanged -= eventHandler;
            }
        }

        /// <summary>
        /// Gets the divider values wrapped in option type. If a response is received
        /// the cached values are also set to the obtained values.
        /// </summary>
        public override async Task<Option<DividerValues>> GetDividerValues()
        {
            var result = await base.GetDividerValues();
            if (result.HasValue)
            {
                _cachedDividerValues = result.Value;
                Log.Debug($"new cachedDividerPosition: {_cachedDividerValues.PercentToCenterOfDivider}");
            }

            return result;
        }

        /// <summary>
        /// Sets the vertical position of the divider between the panorama and immersive pane.
        /// </summary>
        /// <param name="yPercent">the percent location along y-axis where the divider should be placed.</param>
        /// <returns>true if the request to move the divider resulted in a divider that reports the same value.</returns>
        public override Task<bool> SetDividerPosition(double yPercent) =>
            Task.Run(() =>
            {
                // Blocking on Result is acceptable here only because the work runs on a
                // thread-pool task. Success also requires a following divider read to return a
                // value, which refreshes the cache.
                var setPosition = base.SetDividerPosition(yPercent).Result;
                if (setPosition)
                {
                    setPosition = GetDividerValues().Result.HasValue;
                }
                return setPosition;
            });

        /// <summary>
        /// Sets the cell layout of the grid cell. The allowed values are "panoramic and immersive" and "panoramic only". 
        /// </summary>
        /// <param name="layout">The layout to be applied to the grid cell.</param>
        /// <returns>Task object.</returns>
        public override Task<bool> SetCellLayout(CellLayout layout) =>
            Task.Run(() =>
            {
                try
                {
                    // Any exception from the base call or the divider read is reported as false
                    // rather than faulting the task.
                    var setLayout = base.SetCellLayout(layout).Result;
                    if (setLayout)
                    {
                        setLayout = GetDividerValues().Result.HasValue;
                    }

                    return setLayout;
                }
                catch (Exception)
                {
                    return false;
                }
            });

        /// <summary>
        /// Zooms in on the given point.
        /// </summary>
        /// <param name="pointPercents">Point on the bottom cell where mouse cursor is, in percent.</param>
        /// <returns>Task object.</returns>
        public Task ZoomInOnPoint(Point pointPercents) =>
            ZoomOnPoint(pointPercents, ZOOM_INCREMENT);

        /// <summary>
        /// Zooms out on the given point.
        /// </summary>
        /// <param name="pointPercents">Point on the bottom cell where mouse cursor is, in percent.</param>
        /// <returns>Task object.</returns>
        public Task ZoomOutOnPoint(Point pointPercents) =>
            ZoomOnPoint(pointPercents, -ZOOM_INCREMENT);

        private static Rect DetermineTopSubCellAreaPercents(DividerValues dividerValues)
        {
            var rect = Rect.Empty;
            // A divider at 1 hides the bottom pane, so the top pane fills the whole cell. A
            // divider at 0 or below leaves the rectangle empty.
            if (dividerValues.PercentToCenterOfDivider == 1)
            {
                rect = new Rect(0, 0, 1, 1);
            }
            else if (dividerValues.PercentToCenterOfDivider > 0)
            {
                // The divider's own height is split evenly between the panes. For example, a
                // centre of 0.6 and a height of 0.02 gives a top height of 0.59.
                var height = dividerValues.PercentToCenterOfDivider - (dividerValues.PercentHeightOfDivider / 2);
                rect = new Rect(0, 0, 1, height);
            }

            return rect;
        }

        /// <summary>
        /// Gets the area used for the top sub-cell as percentages of the width and height.
        /// </summary>
        public Rect TopSubCellAreaPercents => DetermineTopSubCellAreaPercents(CurrentDividerValues);

        private static Rect DetermineBottomSubCellAreaPercents(DividerValues dividerValues)
        {
            var rect = Rect.Empty;
            if (dividerValues.PercentToCenterOfDivider == 0)
            {
                rect = new Rect(0, 0, 1, 1);
            }
            else if (dividerValues.PercentToCenterOfDivider < 1)
            {
                // A centre of 0.6 and a height of 0.02 gives a top of 0.61 and a height of 0.39. A
                // centre of 1 or above falls through and leaves the rectangle empty.
                var top = dividerValues.PercentToCenterOfDivider + (dividerValues.PercentHeightOfDivider / 2);
                rect = new Rect(0, top, 1, 1 - top);
            }

            return rect;
        }
        
        /// <summary>
        /// Gets the area used for the bottom sub-cell as percentages of the width and height.
        /// </summary>
        public Rect BottomSubCellAreaPercents => DetermineBottomSubCellAreaPercents(CurrentDividerValues);


        /// <summary>
        /// Determines which sub-cell the given point falls into
        /// </summary>
        /// <param name="pointPercents">The point to check in percentages of height and width.</param>
        /// <returns>a <see cref="SubCell"/> value indicating the top sub-cell or the
        /// bottom sub-cell if the point falls within either of them. If not,
        /// <see cref="SubCell.None"/> is returned.</returns>
        public SubCell DetermineSubCell(Point pointPercents) =>
            DetermineSubCell(pointPercents, CurrentDividerValues);

        /// <summary>
        /// Determines which sub-cell the given point falls into using the given divider values.
        /// </summary>
        /// <param name="pointPercents">The point to check in percentages of height and width.</param>
        /// <param name="dividerValues">The divider values to use to determine if the given point
        /// falls into either the bottom or top sub-cell.</param>
        /// <returns>a <see cref="SubCell"/> value indicating the top sub-cell or the
        /// bottom sub-cell if the point falls within either of them. If not,
        /// <see cref="SubCell.None"/> is returned.</returns>
        public SubCell DetermineSubCell(Point pointPercents, DividerValues dividerValues)
        {
            var subCell = SubCell.None;
            
            // Exact comparison with 0 and 1 means only a divider pushed fully to one edge hands
            // the entire cell to the other pane.
            if (dividerValues.PercentToCenterOfDivider == 0)
            {
                subCell = SubCell.Bottom;
            }
            else if (dividerValues.PercentToCenterOfDivider == 1)
            {
                subCell = SubCell.Top;
            }
            else
            {
                var dividerHeightHalf = dividerValues.PercentHeightOfDivider / 2;
                var topMax = dividerValues.PercentToCenterOfDivider - dividerHeightHalf;
                var bottomMin = dividerValues.PercentToCenterOfDivider + dividerHeightHalf;

                // A point whose Y lies strictly inside the divider band belongs to neither pane
                // and returns None.
                if (pointPercents.Y <= topMax)
                {
                    subCell = SubCell.Top;
                }
                else if (pointPercents.Y >= bottomMin)
                {
                    subCell = SubCell.Bottom;
                }
            }

            return subCell;
        }

        private async Task ZoomOnPoint(Point pointPercents, double zoomIncrement)
        {
            var bottomSubCellAreaPercents = BottomSubCellAreaPercents;
            // Only points in the bottom pane zoom. A point on the divider or in the top pane is
            // ignored.
            if (bottomSubCellAreaPercents.Contains(pointPercents))
            {
                // The point is rebased to the bottom pane's top-left corner and scaled by that
                // pane's size. For example, with the bottom pane at Y 0.505 and height 0.495, a
                // cell Y of 0.7525 becomes 0.5.
                var bottomSubCellHeightWidthPercents =
                    bottomSubCellAreaPercents.Size.GetPointInPercentages(Point.Subtract(pointPercents,
                        bottomSubCellAreaPercents.TopLeft));

                // when zooming into the bottom "cell", the point given is relative
                // to the bottom cell, so to get the percent coordinates within the
                // immersive view, we pass the width, height percentages to SetZoomUnderCellCoords
                await SetZoomUnderCellCoords(bottomSubCellHeightWidthPercents.X,
                    bottomSubCellHeightWidthPercents.Y, zoomIncrement);
            }
        }

        /// <summary>
        /// Sets velocities for pan, tilt, and zoom.
        /// </summary>
        /// <param name="vx">Amount of velocity to apply to pan.</param>
        /// <param name="vy">Amount of velocity to apply to tilt.</param>
        /// <param name="vz">Amount of velocity to apply to zoom.</param>
        /// <returns>Task object.</returns>
        public override async Task SetVelocities(double vx, double vy, double vz)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            await base.SetVelocities(vx, vy, vz);

            // ReSharper disable once ExplicitCallerInfoArgument
            NotifyOfPotentialCoordinatesChange();
        }

        /// <summary>
        /// Performs a drag from one point to another in the immersive cell.
        /// Note that this method maps the given mouse coordinates to the
        /// bottom sub-cell coordinates space.
        /// </summary>
        /// <param name="from">Starting drag point in percentages compared to the grid cell.</param>
        /// <param name="to">Ending drag point in percentages compared to the grid cell.</param>
        /// <param name="slide">True to slide, false to move</param>
        /// <returns>Task object.</returns>
        public override async Task Drag(Point from, Point to, bool slide)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            await base.Drag(from, to, slide);

            // ReSharper disable once ExplicitCallerInfoArgument
            NotifyOfPotentialCoordinatesChange();
        }

        /// <summary>
        /// Sets the absolute coordinates for the camera in the grid cell.
        /// </summary>
        /// <param name="x">x value between 0 and 1</param>
        /// <param name="y">y value between 0 and 1</param>
        /// <param name="z">z value between 0 and 1</param>
        /// <param name="subCell">which sub cell to set the coordinates in.</param>
        /// <returns>true, if the operation was successful</returns>
        public override async Task<bool> SetAbsoluteCoords(double x, double y, double z, SubCell subCell)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            bool success = await base.SetAbsoluteCoords(x, y, z, subCell);
            
            // ReSharper disable once ExplicitCallerInfoArgument
            NotifyOfPotentialCoordinatesChange();
            return success;
        }

        /// <summary>
        /// Gets the absolute coordinates for the camera in the grid cell.
        /// </summary>
        /// <param name="subCell">sub cell to retrieve coordinates from.</param>
        /// <returns>Absolute coordinates of the camera in the grid cell</returns>
        public override async Task<Option<Coordinates>> GetAbsoluteCoordinates(
            SubCell subCell)
        {
            var result = await base.GetAbsoluteCoordinates(subCell);
            if (result.HasValue)
            {
                // Every successful read replaces the restore point. The stored position therefore
                // follows the camera's latest reported position, not only positions that were
                // explicitly requested.
                RestoreCoordinates = result.Value;
            }

            return result;
        }

        /// <summary>
        /// Zooms in/out on a point in the bottom cell determined by the given percentages.
        /// </summary>
        /// <param name="xPercent">Fraction of width of sub cell.</param>
        /// <param name="yPercent">Fraction of height of sub cell.</param>
        /// <param name="zoomIncrement">Percent by which to increment the zoom.</param>
        /// <returns>Task object.</returns>
        public override async Task SetZoomUnderCellCoords(double xPercent, double yPercent, double zoomIncrement)
        {
            await base.SetZoomUnderCellCoords(xPercent, yPercent, zoomIncrement);
            
            NotifyOfPotentialCoordinatesChange();
        }

        /// <summary>
        /// Restores the camera to the given position in the bottom sub-cell.
        /// Will fail silently if there are any problems with obtaining the current
        /// position.
        /// </summary>
        /// <param name="x">The x-position of the ptz to restore.</param>
        /// <param name="y">The y-position of the ptz to restore.</param>
        /// <param name="z">The z-position of the ptz to restore.</param>
        public Task RestoreState(double x, double y, double z)
        {
            // These coordinates are stored before restoring, so they become the restore point even
            // if every attempt to apply them fails.
            RestoreCoordinates = Coordinates.CreateBuilder()
                .SetX(x)
                .SetY(y)
                .SetZ(z)
                .SetSubCellID(CellID.IMMERSIVE_CELL_ID)
                .Build();
            return RestoreState();
        }

        public async Task RestoreState()
        {
            // truthfully, setting the state of the UI and Assist should be separate.
            // But, we can't just set the UI state, because there
            // is no "is visible" flag so the position indicator can
            // get toggled off by someone else. So instead we call the
            // set visibility call which sets the actual state of the
            // Assist and then toggles the UI indicator to match it.
            // Additionally, because there are some cases where the
            // assist will be overwhelmed by the number of requests
            // we are sending, we set it periodically as a fail-safe.
            SetImmersivePositionIndicator(ShowImmersivePositionIndicator).RunAsync();

            var percentToCenterOfDivider = CurrentDividerValues.PercentToCenterOfDivider;
            var isPositionDynamic = CurrentDividerValues.IsPositionDynamic;

            // A divider strictly between 0 and 1 with a dynamic position is put back by reapplying
            // the two-pane layout. A divider at either end or at a fixed position is set directly
            // to the cached percentage.
            if (percentToCenterOfDivider > 0 && percentToCenterOfDivider < 1 && isPositionDynamic)
            {
                SetCellLayout(CellLayout.PANORAMIC_AND_IMMERSIVE).RunAsync();
            }
            else
            {
                SetDividerPosition(percentToCenterOfDivider).RunAsync();
            }

            // The layout and indicator requests above are sent even when there is nothing to
            // restore.
            if (RestoreCoordinates is null)
            {
                Log.Info("Position not restored. No restore coordinates have been set.");
                return;
            }

            Log.DebugFormat1("Restoring immersive coordinates {0}.", RestoreCoordinates.ToFriendlyString());

            // always restore the state the the "bottom" cell, regardless
            // of what cell it was initially set in.
            try
            {
                // Restore retries up to 10 times, 100 ms apart, so it waits at most about one
                // second. When every attempt fails it still falls through and notifies, and there
                // is no error.
                const int maxAttempts = 10;
                for (var i = 0; i < maxAttempts; i++)
                {
                    if (await SetAbsoluteCoords(
                        RestoreCoordinates.X, RestoreCoordinates.Y, RestoreCoordinates.Z, SubCell.Bottom))
                    {
                        break;
                    }
                    await Task.Delay(100);
                }

                NotifyOfPotentialCoordinatesChange();
            }
            catch (Exception ex)
            {
                Log.Error("Exception while attempting to restore immersive position.", ex);
            }
        }

        public void Dispose()
        {
            UnsubscribeFromSizeAndPositionChanges();
        }

        public Tuple<double, double, double> GetLastRequestedCoordinates()
        {
            if (RestoreCoordinates == null)
            {
                // Null means no position has been recorded or restored yet.
                return null;
            }

            return new Tuple<double, double, double>(
                RestoreCoordinates.X,
                RestoreCoordinates.Y,
                RestoreCoordinates.Z
            );
        }

        /// <summary>
        /// Handles when the position observable signals that a potential
        /// position change has occurred by getting the absolute coordinates
        /// and setting the current recorded position to match.
        /// </summary>
        private async Task UpdateLastRequestedCoordinates(bool _)
        {
            Coordinates recordedCoordinates;
            try
            {
                // A missing value or any failure leaves the previously stored coordinates
                // untouched rather than clearing them.
                recordedCoordinates = await GetAbsoluteCoordinates(SubCell.Bottom).RequireOrFail<Coordinates, ImmersivePtzException>();
            }
            catch (Exception)
            {
                recordedCoordinates = null;
            }

            if (recordedCoordinates != null)
            {
                RestoreCoordinates = recordedCoordinates;
            }
        }

        /// <summary>
        /// The value pushed is irrelevant. Only the arrival of a notification matters to the
        /// sampled poll.
        /// </summary>
        private void NotifyOfPotentialCoordinatesChange() => _positionObservable.OnNext(true);

        public void UnsubscribeFromSizeAndPositionChanges()
        {
            _positionPollSubscription.Dispose();
            _sizeChangedSubscription.Dispose();
        }

        public async void SubscribeToSizeAndPositionChanges()
        {
            // The semaphore serialises concurrent subscribe calls so that each one disposes the
            // previous subscriptions before replacing them. Because the method is async void,
            // callers cannot await it, and failures are only logged.
            await _subscribeSemaphore.WaitAsync();
            try
            {
                // Existing subscriptions are disposed first so that a repeat call does not leave a
                // second poll or a second size handler running.
                UnsubscribeFromSizeAndPositionChanges();

                // Sample passes on at most one notification per half second. A burst of drags or
                // velocity changes therefore queries the camera position once per interval rather
                // than once per call.
                _positionPollSubscription = _positionObservable
                    .Sample(ZOOM_LEVEL_POLL_FREQUENCY)
                    .Subscribe(a => UpdateLastRequestedCoordinates(a).RunAsync());

                // The SizeChanged handler is attached when this subscription starts and detached
                // when it is disposed. A controller that is null at either moment is skipped, so
                // no handler is attached or removed.
                _sizeChangedSubscription = Observable.FromEventPattern<
                            SizeChangedEventHandler, SizeChangedEventArgs>(
                        ListenToSizeChanges, StopListeningToSizeChanges)
                    .Sample(SIZE_CHANGED_INTERVAL)
                    .Subscribe(_ => GetDividerValues().RunAsync());

            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            finally
            {
                _subscribeSemaphore.Release();
            }
        }
    }
}
