using Functional.Option;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Properties;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using LogLevel = Dranetia.Phoenix.Common.Logging.LogLevel;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    /// <summary>
    /// Wraps each immersive PTZ action in a protocol buffer Request with a fresh GUID id, sends it
    /// through the current controller and logs failures. Methods that return a value give None or
    /// false when the server reports failure.
    /// </summary>
    public class ImmersivePtzOperationsCore : IImmersivePtzOperationsCore
    {
        #region Private Members
        private readonly IHaveTucsonController _tucsonControllerSource;
        /// <summary>
        /// Read on every use rather than cached, so a controller swapped on the source is picked up
        /// by the next request.
        /// </summary>
        protected ITucsonController TucsonController => _tucsonControllerSource.TucsonController;
        /// <summary>
        /// Whether the outline showing positions and size of immersive area on panoramic should be shown.
        /// </summary>
        protected bool ShowImmersivePositionIndicator { get; set; }
        /// <summary>
        /// Enables extra trace debugging when viewing logs.
        /// Note that this comes with a performance cost, so enable judiciously and disable when finished.
        /// </summary>
        private readonly bool enableVerboseLogging = true;

        #endregion Private Members

        #region Constructors

        public ImmersivePtzOperationsCore(IHaveTucsonController tucsonControllerSource)
        {
            _tucsonControllerSource = tucsonControllerSource;
        }

        #endregion Constructors

        #region IImmersivePtzOperationsCore

        /// <summary>
        /// Sentinel placed in Z to mean "leave zoom alone"; validation lets it through unchanged,
        /// so it must stay outside the -1..1 and 0..1 ranges.
        /// </summary>
        public const double IGNORE_ZOOM = -99.0d;
        /// <summary>
        /// Speeds are fractions of full speed in -1..1, and vz may also be IGNORE_ZOOM. An
        /// out-of-range value throws before anything is sent.
        /// </summary>
        public virtual async Task SetVelocities(double vx, double vy, double vz)
        {
            ValidateVelocities(vx, vy, vz);

            // Logged as one line per call, so continuous joystick or drag input produces many log
            // entries while verbose logging is on.
            LogVerbose("Sending X:{0}, Y:{1}, Z:{2}.", new object[] { vx, vy, vz });

            PtzVelocities velocities = PtzVelocities.CreateBuilder()
                .SetX(vx)
                .SetY(vy)
                .SetZ(vz)
                .SetSubCellID(CellID.IMMERSIVE_CELL_ID)
                .SetScreenCrossInSeconds(Settings.Default.IPTZScreenCrossInSeconds)
                .Build();

            Request request = NewRequest()
                .SetPtzVelocities(velocities)
                .Build();

            LogSuccessOrFailure(await Send(request));
        }

        /// <summary>
        /// Sends both points with IGNORE_ZOOM so the drag pans and tilts without changing zoom. It
        /// always targets the immersive cell.
        /// </summary>
        public virtual async Task Drag(Point from, Point to, bool slide)
        {
            Coordinates fromCoords = Coordinates.CreateBuilder()
                .SetX(from.X)
                .SetY(from.Y)
                .SetZ(IGNORE_ZOOM)
                .SetSubCellID(CellID.IMMERSIVE_CELL_ID)
                .Build();

            Coordinates toCoords = Coordinates.CreateBuilder()
                .SetX(to.X)
                .SetY(to.Y)
                .SetZ(IGNORE_ZOOM)
                .SetSubCellID(CellID.IMMERSIVE_CELL_ID)
                .Build();

            Drag drag = StreamData.Schema.Drag.CreateBuilder()
                .SetFromCellCoords(fromCoords)
                .SetToCellCoords(toCoords)
                .SetSlide(slide)
                .Build();

            Request request = NewRequest()
                .SetDrag(drag)
                .Build();

            LogSuccessOrFailure(await Send(request));
        }

        public virtual async Task<Option<Coordinates>> GetAbsoluteCoordinates(SubCell subCell)
        {
            GetAbsoluteCoords getAbsoluteCoords = GetAbsoluteCoords.CreateBuilder()
                .SetSubCellID((CellID)subCell)
                .Build();

            Request getAbsoluteCoordsRequest = NewRequest()
                .SetGetAbsoluteCoords(getAbsoluteCoords)
                .Build();

            TucsonResponse response = await Send(getAbsoluteCoordsRequest);
            LogSuccessOrFailure(response);

            if (response.Success)
            {
                Coordinates coordinates = response.Coords;
                // Folds pan from 0..360 into -180..180 so callers see one continuous range. For
                // example, 270 becomes -90, while exactly 180 is left as 180.
                if (coordinates.X > 180.0)
                {
                    // The message is immutable, so the corrected X is put into a rebuilt copy that
                    // keeps Y, Z and the sub cell.
                    coordinates = Coordinates.CreateBuilder()
                        .SetX(coordinates.X - 360.0)
                        .SetY(coordinates.Y)
                        .SetZ(coordinates.Z)
                        .SetSubCellID(coordinates.SubCellID)
                        .Build();
                }

                return coordinates.Some();
            }
            return Option.None<Coordinates>();
        }

        /// <summary>
        /// No range check is made here; the values go to the server as given, and the result only
        /// tells whether it accepted them.
        /// </summary>
        public virtual async Task<bool> SetAbsoluteCoords(double x, double y, double z, SubCell subCell)
        {
            Coordinates newAbsoluteCoords = Coordinates.CreateBuilder()
                .SetX(x)
                .SetY(y)
                .SetZ(z)
                .SetSubCellID((CellID)subCell)
                .Build();

            Log.DebugFormat3("newAbsoluteCoords x:{0} y:{1} z:{2}", newAbsoluteCoords.X, newAbsoluteCoords.Y, newAbsoluteCoords.Z);

            Request setAbsoluteCoords = NewRequest()
                .SetSetAbsoluteCoords(newAbsoluteCoords)
                .Build();

            TucsonResponse response = await Send(setAbsoluteCoords);
            LogSuccessOrFailure(response);
            return response.Success;
        }

        public virtual async Task<Option<DividerValues>> GetDividerValues()
        {
            // Built directly rather than through NewRequest, with the same GUID id pattern.
            Request getDividerValues = Request.CreateBuilder()
                .SetId(Guid.NewGuid().ToString())
                .SetGetDividerValues(true)
                .Build();

            TucsonResponse response = await Send(getDividerValues);
            LogSuccessOrFailure(response);
            // The null-conditional and NaN defaults keep this log line from throwing when a failed
            // response carries no divider values.
            LogVerbose("Height: {0}, Percent to Center: {1}.", new object[]
            {
                response.DividerValues?.PercentHeightOfDivider ?? Double.NaN,
                response.DividerValues?.PercentToCenterOfDivider ?? Double.NaN
            });

            if (response.Success)
            {
                return response.DividerValues.Some();
            }
            return Option.None<DividerValues>();
        }

        // By setting the total height of the divider to 100% from the top we can position the divider
        // anywhere along the y-axis.
        //
        // Example: BV's default divider (the gap in BV between immersive and panoramic)
        // has a height of 30.0 and a default position of 45.0. In HBF terms, the divider has
        // a height of 10.71428571428571 (30 / 280), causing the divider to hang midway between the immersive
        // and panoramic areas when centered at 50. 
        //
        // When moving this divider here we simply pass down 0.45 as a percentage of 1.0, or
        // 45%. BV receives this value then sets the divider top at that percentage towards
        // the total height, so the divider is positioned like you would expect - directly
        // under the immersive.
        public virtual async Task<bool> SetDividerPosition(double yPercent)
        {
            Log.Debug($"newDividerPosition: {yPercent}");

            // The layout is read before the move so it can be compared with the layout afterwards
            // and any change reported.
            var currentLayout = await GetCellLayout();

            SetDividerPosition setDividerPosition = StreamData.Schema.SetDividerPosition.CreateBuilder()
                .SetPercentToCenterOfDivider(yPercent)
                .Build();

            Request setDividerPositionRequest = Request.CreateBuilder()
                .SetId(Guid.NewGuid().ToString())
                .SetSetDividerPosition(setDividerPosition)
                .Build();

            TucsonResponse response = await Send(setDividerPositionRequest);
            LogSuccessOrFailure(response);

            // If setting the divider position was successful, check the cell layout. If the cell layout
            // has changed as a result of the divider position, raise CellLayoutChanged so the UI can be updated.
            if (response.Success)
            {
                Option<CellLayout> newCellLayout = await GetCellLayout();
                // If the earlier read failed, any later result is treated as a change. If that
                // later read also failed, newCellLayout.Value is read from an empty Option.
                if (!currentLayout.HasValue || 
                    (newCellLayout.HasValue && newCellLayout.Value != currentLayout.Value))
                {
                    OnCellLayoutChanged(newCellLayout.Value);
                }
            }

            return response.Success;
        }

        public virtual async Task<Option<CellLayout>> GetCellLayout()
        {
            Request getCellLayout = Request.CreateBuilder()
                .SetId(Guid.NewGuid().ToString())
                .SetGetCellLayout(true)
                .Build();

            TucsonResponse response = await Send(getCellLayout);
            LogSuccessOrFailure(response);
            Log.Debug($"Cell Layout: {response.CellLayout}");

            if (response.Success)
            {
                return response.CellLayout.Some();
            }
            return Option.None<CellLayout>();
        }

        /// <summary>
        /// CellLayoutChanged is raised with the requested layout only after the server confirms it;
        /// the layout is not read back.
        /// </summary>
        public virtual async Task<bool> SetCellLayout(CellLayout layout)
        {
            Log.Debug($"newCellLayout: {layout}");

            Request setCellLayout = Request.CreateBuilder()
                .SetId(Guid.NewGuid().ToString())
                .SetSetCellLayout(layout)
                .Build();

            TucsonResponse response = await Send(setCellLayout);
            LogSuccessOrFailure(response);

            if(response.Success)
            {
                OnCellLayoutChanged(layout);
            }

            return response.Success;
        }

        public event EventHandler<CellLayoutChangedEventArgs> CellLayoutChanged;
        
        /// <summary>
        /// Notifies anything listening to this class that the cell layout changed without needing to pass the raw
        /// GPB object. This helps to localize the GPB layer.
        /// </summary>
        /// <param name="newLayout">New cell layout</param>
        protected virtual void OnCellLayoutChanged(CellLayout newLayout)
        {
            // Listeners get the layout wrapped in event args and are called on the caller's
            // thread, which after an await here is the captured context.
            CellLayoutChanged?.Invoke(this, new CellLayoutChangedEventArgs(newLayout));
        }

        public virtual async Task SetImmersivePositionIndicator(bool show)
        {
            // The flag is stored before sending and is kept even if the request fails, so it holds
            // the requested state.
            ShowImmersivePositionIndicator = show;

            OverlayLineSettings immersiveSettings = OverlayLineSettings.CreateBuilder()
                .SetEnabled(show)
                .Build();

            Request setShowImmersiveAreaOnPanoramic = NewRequest()
                .SetShowImmersiveAreaOnPanoramic(immersiveSettings)
                .Build();

            LogSuccessOrFailure(await Send(setShowImmersiveAreaOnPanoramic));
        }

        /// <summary>
        /// xPercent and yPercent are fractions 0..1 of the cell, not 0..100, and anything outside
        /// that range throws. Zoom is sent as IGNORE_ZOOM.
        /// </summary>
        public virtual async Task<Option<Coordinates>> GetAbsoluteCoordsFromCellCoords(double xPercent, double yPercent, SubCell subCell)
        {
            ValidatePercentages(xPercent, yPercent);

            Coordinates cellCoords = Coordinates.CreateBuilder()
                .SetX(xPercent)
                .SetY(yPercent)
                .SetZ(IGNORE_ZOOM)
                .SetSubCellID((CellID)subCell)
                .Build();

            Request getAbsoluteCoordsFromCellCoords = NewRequest()
                .SetGetAbsoluteCoordsFromCellCoords(cellCoords)
                .Build();

            TucsonResponse response = await Send(getAbsoluteCoordsFromCellCoords);
            LogSuccessOrFailure(response);
            if (response.Success)
            {
                return response.Coords.Some();
            }

            return Option.None<Coordinates>();
        }

        public virtual async Task<Option<Coordinates>> GetCellCoordsFromAbsoluteCoords(double x, double y, SubCell subCell)
        {
            Coordinates absoluteCoords = Coordinates.CreateBuilder()
                .SetX(x)
                .SetY(y)
                .SetZ(IGNORE_ZOOM)
                .SetSubCellID((CellID)subCell)
                .Build();

            Request getCellCoordsFromAbsoluteCoords = NewRequest()
                .SetGetCellCoordsFromAbsoluteCoords(absoluteCoords)
                .Build();

            TucsonResponse response = await Send(getCellCoordsFromAbsoluteCoords);
            LogSuccessOrFailure(response);
            if (response.Success)
            {
                return response.Coords.Some();
            }

            return Option.None<Coordinates>();
        }

        /// <summary>
        /// zoomIncrement is passed in Z and is not validated, because ValidatePercentages is called
        /// with its default zPercent.
        /// </summary>
        public virtual async Task SetZoomUnderCellCoords(double xPercent, double yPercent, double zoomIncrement)
        {
            ValidatePercentages(xPercent, yPercent);

            Coordinates zoomCellCoords = Coordinates.CreateBuilder()
                .SetX(xPercent)
                .SetY(yPercent)
                .SetZ(zoomIncrement)
                .SetSubCellID(CellID.IMMERSIVE_CELL_ID)
                .Build();

            Request setZoomUnderCellCoords = NewRequest()
                .SetSetZoomUnderCellCoords(zoomCellCoords)
                .Build();

            LogSuccessOrFailure(await Send(setZoomUnderCellCoords));
        }

        #endregion IImmersivePtzOperationsCore

        #region Private Methods

        /// <summary>
        /// Builds a new Request with a GUID as the ID
        /// </summary>
        private Request.Builder NewRequest()
        {
            return Request.CreateBuilder()
                .SetId(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Sends the request and handles TucsonController being null by returning TucsonResponse.NO_RESPONSE (Success false).
        /// </summary>
        /// <param name="request">The Request to send</param>
        /// <returns>The TucsonResponse, or TucsonResponse.NO_RESPONSE when there is no controller</returns>
        /// <param name="callingMethod">Name of calling method. This is set by compiler.</param>
        /// <remarks>The await here causes the main thread to be used for any continuation stuff. Sending the request is not
        /// going to deadlock the UI. However, it can happen that we processing UI interactions (immersive drag) (fast) far faster than BV can
        /// supply us with new camera movements. If sequential changes are be made to the same properties without waiting for the corresponding
        /// response the checks against the current value (ptzCoordinateos, zoom, etc.) may not be accurate and result in what looks like a 
        /// loss of continuous server side feedback. We need to make sure that code hitting the server isn't blindly firing on top of code
        /// that's waiting on the server.</remarks>
        private async Task<TucsonResponse> Send(Request request, [CallerMemberName] string callingMethod = "")
        {
            // With no controller NO_RESPONSE is returned: the default response, whose Success is
            // false, so callers log it as a failed request.
            if (this.TucsonController == null)
            {
                return TucsonResponse.NO_RESPONSE;
            }
            
            var timer = System.Diagnostics.Stopwatch.StartNew();
            Log.Debug("SENT " + callingMethod + ":" + request.Id + " request.");

            // Callers await this round trip before their next step, so changes to the same
            // property are not sent on top of a request still in flight.
            Response response = await TucsonController.SendData(request);

            TucsonResponse tucsonResponse = new TucsonResponse(response);

            Log.Debug($"RECEIVED {callingMethod}:{request.Id} response in {timer.Elapsed}.");

            return tucsonResponse;
        }

        /// <summary>
        /// Wrote this to be shared by all Immersive actions so I wouldn't have to keep writing the same thing
        /// </summary>
        /// <param name="response">The TucsonResponse object to check against</param>
        private void LogSuccessOrFailure(TucsonResponse response)
        {
            if (!response.Success)
            {
                Log.WarnFormat2("Request {0} failed: {1}", response.Id, response.Message);
            }
        }

        private void ValidateVelocities(double vx, double vy, double vz)
        {
            // The bounds are inclusive, so exactly ±1.0 is accepted. NaN fails every comparison
            // and so passes the check.
            if (vx > 1.0 || vx < -1.0)
            {
                throw new ArgumentOutOfRangeException("vx", vx, "vx must be between -1.0 and 1.0");
            }

            if (vy > 1.0 || vy < -1.0)
            {
                throw new ArgumentOutOfRangeException("vy", vy, "vy must be between -1.0 and 1.0");
            }

            // vz is allowed to be IGNORE_ZOOM so that pan or tilt speed can be sent on its own.
            if (vz != IGNORE_ZOOM && (vz > 1.0 || vz < -1.0))
            {
                throw new ArgumentOutOfRangeException("vz", vz, "vz must be between -1.0 and 1.0");
            }
        }

        private void ValidatePercentages(double xPercent, double yPercent, double zPercent = 0.0d)
        {
            if (xPercent > 1.0 || xPercent < 0.0)
                throw new System.ArgumentOutOfRangeException("xPercent", xPercent, "xPercent must be between 0.0 and 1.0");

            if (yPercent > 1.0 || yPercent < 0.0)
                throw new System.ArgumentOutOfRangeException("yPercent", yPercent, "yPercent must be between 0.0 and 1.0");

            if (zPercent != IGNORE_ZOOM && (zPercent > 1.0 || zPercent < 0.0))
                throw new System.ArgumentOutOfRangeException("zPercent", zPercent, "zPercent must be between 0.0 and 1.0");
        }

        private void LogVerbose(string format, object[] parameters, [CallerMemberName] string name = "",
            [CallerFilePath] string path = "", [CallerLineNumber] int lineNumber = -1)
        {
            // Skipping the call while this is off saves only the formatting; the caller still
            // allocates the argument array.
            if (enableVerboseLogging)
            {
                Log.Debug(string.Format(format, parameters), path, name, lineNumber);
            }
        }

        #endregion Private Methods

        public async Task SetShowLinkedPtzIndicator(bool isEnabled, Color? color = null)
        {
            // With no colour given, 0 is sent as the colour value.
            uint packedColor = color.HasValue ? (uint)color.Value.PackABGR() : 0;

            OverlayLineSettings linkedSettings = OverlayLineSettings.CreateBuilder()
                .SetEnabled(isEnabled)
                .SetColor(packedColor)
                .Build();

            Request setShowLinkedPtzIndicator = NewRequest()
                .SetShowLinkedPtzIndicator(linkedSettings)
                .Build();

            LogSuccessOrFailure(await Send(setShowLinkedPtzIndicator));
        }
    }
}
