/*
 * Mouse and button PTZ control for an immersive camera view that a divider splits into regions,
 * each reported as a SubCell. Pan, tilt and continuous zoom go to one adapter built in the
 * constructor, as velocities limited to -2..2. A click, a drag or a wheel turn each get a fresh
 * operations object from the factory. That object reads the divider position, finds the sub-cell
 * under the cursor, sends an absolute move, a drag or a point zoom, and is then disposed. Mouse
 * move and button up share _moved and _prevCursor, which tell a click from a drag, and a semaphore
 * keeps drag steps from overlapping.
 */
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz
{
    internal class PtzEvolution : PtzBase
    {
        /// <summary>
        /// The count is 1. WaitAsync(0) returns false at once while a drag step holds it, so move
        /// events that arrive during a step are dropped, not queued.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _moveSemaphore = new System.Threading.SemaphoreSlim(1);
        /// <summary>
        /// This is set by any move with the left button held that gets the semaphore, even outside
        /// the WALL region. Button up reads it to skip the click move and then clears it.
        /// </summary>
        private bool _moved = false;
        /// <summary>
        /// Window coordinates of the last cursor point. Button down sets it, each processed move
        /// updates it, and button up resets it to (0,0).
        /// </summary>
        private System.Windows.Point _prevCursor;

        private Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzAdapter _immersivePtzAdapter;

        public PtzEvolution(Dranetia.Phoenix.UI.Tucson.Core.IHaveTucsonController haveTucsonController)
            : base(haveTucsonController)
        {
            // The adapter drives continuous pan, tilt and zoom. Velocity and zoom inputs each run -2..2
            // with 0 as the rest value.
            this._immersivePtzAdapter = new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzAdapter(
                                                this.TucsonControllerProvider,
                                                inputVelocityLimit: new Dranetia.Phoenix.Common.Units.Limit(-2, 2),
                                                inputZoomLimit: new Dranetia.Phoenix.Common.Units.Limit(-2, 2),
                                                operationsFactory: new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory(),
                                                presetProvider: null, linkedPtzOperations: null);
        }

        public override void OnMouseLeftButtonDown(System.Windows.Size size, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This records the press point, so the first drag step measures from where the button
            // went down.
            this._prevCursor = e.MouseDevice.GetPosition(e.MouseDevice.Target);
        }

        public override async void OnMouseLeftButtonUp(System.Windows.Size size, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a press and release with no drag in between moves the camera to the clicked
            // point.
            if (!this._moved)
            {
                try
                {
                    Dranetia.Phoenix.UI.Tucson.Core.Immersive.IImmersivePtzOperations imPtzFactory =
                            new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory()
                                .Get(this.TucsonControllerProvider);

                    if (imPtzFactory != null)
                    {
                        Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues> dividerValues =
                            await imPtzFactory.GetDividerValues();

                        if (dividerValues.HasValue)
                        {
                            Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues dividerValue = dividerValues.Value;

                            // Example: with a height of 400 and PercentToCenterOfDivider 0.25,
                            // topCellHeight is 100 and bottomCellHeight is 300.
                            double topCellHeight = size.Height * dividerValue.PercentToCenterOfDivider;
                            double topCellHeightWithBorder = topCellHeight;
                            double bottomCellHeight = size.Height - topCellHeight;

                            System.Windows.Point pointInWindow = e.MouseDevice.GetPosition(e.MouseDevice.Target);
                            // These fractions of the whole window are used only to decide the
                            // sub-cell. Each case below rescales the point to its own region.
                            System.Windows.Point pointPercents = new System.Windows.Point(pointInWindow.X / size.Width, pointInWindow.Y / size.Height);

                            Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell subCell =
                                imPtzFactory.DetermineSubCell(pointPercents,
                                                              dividerValues: dividerValue);

                            switch (subCell)
                            {
                                case Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell.BOTTOM_CELL:
                                    // we need a cell-based point as our PTZ current coord dictionary is cell-based
                                    double cellX = pointInWindow.X;
                                    double cellY = pointInWindow.Y;

                                    // then we convert our point to percents (0.0 x 1.0)
                                    double percentsX = cellX / size.Width;
                                    // BOTTOM_CELL measures y from the window top against the
                                    // height above the divider. With the numbers above, y = 50
                                    // gives 0.5. X always spans the full width.
                                    double percentsY = cellY / topCellHeightWithBorder;

                                    // finally we move the camera to our new chosen location
                                    Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates> absCoordinatesOfClickedAreaInWallView =
                                        await imPtzFactory.GetAbsoluteCoordsFromCellCoords(percentsX, percentsY, Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell.BOTTOM_CELL);

                                    if (absCoordinatesOfClickedAreaInWallView.HasValue)
                                    {
                                        // The target passed to SetAbsoluteCoords is SubCell.WALL
                                        // in both cases, whichever region was clicked. Only the
                                        // coordinate conversion before it differs.
                                        await imPtzFactory.SetAbsoluteCoords(absCoordinatesOfClickedAreaInWallView.Value.X,
                                                                                absCoordinatesOfClickedAreaInWallView.Value.Y,
                                                                                -99.0, // no zoom change
                                                                                Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell.WALL);
                                    }
                                    break;

                                case Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell.WALL:
                                    // we need a cell-based point as our PTZ current coord dictionary is cell-based
                                    double cellX2 = pointInWindow.X;
                                    // WALL measures y from the divider against the height below
                                    // it. With the numbers above, y = 250 gives 150 / 300 = 0.5.
                                    double cellY2 = pointInWindow.Y - topCellHeight;

                                    // then we convert our point to percents (0.0 x 1.0)
                                    double percentsX2 = cellX2 / size.Width;
                                    double percentsY2 = cellY2 / bottomCellHeight;

                                    // finally we move the camera to our new chosen location
                                    Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates> absCoordinatesOfClickedAreaInImmersiveView =
                                        await imPtzFactory.GetAbsoluteCoordsFromCellCoords(percentsX2, percentsY2, Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell.WALL);

                                    if (absCoordinatesOfClickedAreaInImmersiveView.HasValue)
                                    {
                                        await imPtzFactory.SetAbsoluteCoords(absCoordinatesOfClickedAreaInImmersiveView.Value.X,
                                                                                absCoordinatesOfClickedAreaInImmersiveView.Value.Y,
                                                                                -99.0, // no zoom change
                                                                                Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell.WALL);
                                    }
                                    break;

                                // A click in any other sub-cell is ignored, apart from disposing
                                // the operations object.
                                default:
                                    break;
                            }
                        }

                        imPtzFactory.Dispose();
                    }
                }
                catch (System.Exception ex)
                {
                    Dranetia.Phoenix.Common.Logging.Log.WarnException(ex);
                }
            }
            // The reset runs whether the click moved the camera, was ignored or failed, so the
            // next press starts with no drag recorded.
            this._moved = false;
            this._prevCursor = new System.Windows.Point();
        }

        public override async void OnMouseMove(System.Windows.Size size, System.Windows.Input.MouseEventArgs e)
        {
            // Moves with the left button up are ignored entirely and do not update _prevCursor.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                if (await this._moveSemaphore.WaitAsync(0))
                {
                    this._moved = true;
                    try
                    {
                        /* 
                            * Mouse movement happens in cell-space since it is measured on the screen
                            */
                        System.Windows.Point cursor = e.MouseDevice.GetPosition(e.MouseDevice.Target);
                        Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory immPtzFactory = new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory();
                        Dranetia.Phoenix.UI.Tucson.Core.Immersive.IImmersivePtzOperations imPtzOperations = immPtzFactory.Get(this.TucsonControllerProvider);

                        if (imPtzOperations != null)
                        {
                            System.Windows.Point pointPercents = new System.Windows.Point(cursor.X / size.Width, cursor.Y / size.Height);

                            Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues> dividerValues = await imPtzOperations.GetDividerValues();
                            if (dividerValues.HasValue &&
                                imPtzOperations.DetermineSubCell(pointPercents,
                                                                 dividerValues: dividerValues.Value) == Dranetia.Phoenix.UI.Tucson.Core.Immersive.SubCell.WALL)
                            {
                                // Both drag points are fractions of the whole window, not of the
                                // WALL region. For example, with a width of 800, a move from x 400
                                // to x 440 gives 0.5 to 0.55.
                                double prevPtzX = this._prevCursor.X / size.Width;
                                double prevPtzY = this._prevCursor.Y / size.Height;
                                double ptzX = cursor.X / size.Width;
                                double ptzY = cursor.Y / size.Height;

                                System.Windows.Point prevPoint = new System.Windows.Point(prevPtzX, prevPtzY);
                                System.Windows.Point currPoint = new System.Windows.Point(ptzX, ptzY);

                                await imPtzOperations.Drag(prevPoint, currPoint, slide: false);
                            }

                            imPtzOperations.Dispose();
                        }
                        // This updates after every processed step, even when the cursor is outside
                        // WALL or no operations object was returned, so the next step measures
                        // from here.
                        this._prevCursor = cursor;
                    }
                    catch (System.Exception ex)
                    {
                        Dranetia.Phoenix.Common.Logging.Log.WarnException(ex);
                    }
                    // The catch swallows every exception, so this release is always reached once
                    // the semaphore has been taken.
                    this._moveSemaphore.Release();
                }
            }
        }

        public override void OnMouseWheel(System.Windows.Size size, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A positive delta zooms in. Zero or a negative delta zooms out.
            this.ZoomDiscrete(e.Delta > 0);
        }

        /// <summary>
        /// Zooms toward a point at the horizontal center, halfway down the region below the
        /// divider. For example, a divider at 0.25 leaves 0.75 below it, so y = 0.25 + 0.375 =
        /// 0.625. If no divider values come back, nothing zooms, but the object is still disposed.
        /// </summary>
        private async void ZoomDiscrete(bool zoomIn)
        {
            Dranetia.Phoenix.UI.Tucson.Core.Immersive.IImmersivePtzOperations imPtzFactory =
                            new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory()
                                .Get(this.TucsonControllerProvider);

            if (imPtzFactory != null)
            {
                Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues> dividerValues =
                    await imPtzFactory.GetDividerValues();

                if (dividerValues.HasValue)
                {
                    Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues dividerVal = dividerValues.Value;
                    double bottomCellPercents = 1.0 - dividerVal.PercentToCenterOfDivider;

                    System.Windows.Point zoomPoint = new System.Windows.Point(
                                                            x: 0.5,
                                                            y: dividerVal.PercentToCenterOfDivider + bottomCellPercents / 2);
                    if (zoomIn)
                    {
                        await imPtzFactory.ZoomInOnPoint(zoomPoint);
                    }
                    else
                    {
                        await imPtzFactory.ZoomOutOnPoint(zoomPoint);
                    }
                }

                imPtzFactory.Dispose();
            }
        }

        /// <summary>
        /// A null axis is passed to the adapter unset. The result of RunAsync is not awaited here,
        /// so callers cannot wait for the move.
        /// </summary>
        private void PTZ(int? x = null, int? y = null, int? z = null)
        {
            this._immersivePtzAdapter.PTZ(x, y, z)
                                        .RunAsync();
        }

        /// <summary>
        /// Each button move sends a unit velocity on one axis, inside the adapter's -2..2 limit,
        /// and leaves the other axes null.
        /// </summary>
        public override void PanLeft() => this.PTZ(-1);
        public override void PanRight() => this.PTZ(1);
        public override void TiltDown() => this.PTZ(y: -1);
        public override void TiltUp() => this.PTZ(y: 1);

        /// <summary>
        /// Continuous zoom sends a velocity through the adapter. Discrete zoom uses the same point
        /// zoom as the mouse wheel.
        /// </summary>
        public override void ZoomIn(bool continuous = true)
        {
            if (continuous)
            {
                this.PTZ(z: 1);
            }
            else
            {
                this.ZoomDiscrete(zoomIn: true);
            }
        }

        public override void ZoomOut(bool continuous = true)
        {
            if (continuous)
            {
                this.PTZ(z: -1);
            }
            else
            {
                this.ZoomDiscrete(zoomIn: false);
            }
        }

        /// <summary>
        /// Stop sets all three axes to the rest value 0 explicitly. The move methods, by contrast,
        /// leave the untouched axes null.
        /// </summary>
        public override void Stop() => this.PTZ(x: 0, y: 0, z: 0);
    }
}
