/*
 * Implements zoom for digital PTZ. It changes the context's zoom factor and asks the base class to
 * recompute the crop bounds, restoring the old factor whenever UpdateCropBounds returns false. The
 * factor runs from ZOOM_MINIMUM (1.0) to a maximum set at construction as 1.0 plus fifty steps.
 * Single steps, percent jumps and timed zooms all act on that factor. Every command first posts a
 * failure notice when the context's video resolution is not valid. The camera-feedback and
 * zoom-update properties return fixed values and discard writes, and the update-scheduling methods
 * do nothing.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
	public class DigitalZoomComponent : DigitalComponentBase, IZoomComponent
	{
		public const double ZOOM_MINIMUM = 1.0;

        private const double DEFAULT_ZOOM_STEP = .15;

        private readonly double _zoomStep;
        private readonly double _zoomMaximum;

        #region Constructors

        public DigitalZoomComponent(DigitalPtzContext context, 
                                    IScheduler scheduler,
                                    Guid parentCellId,
                                    DigitalZoomNotificationManager digitalZoomNotificationManager,
                                    double zoomStep = DEFAULT_ZOOM_STEP) :
            base(context, scheduler, parentCellId, digitalZoomNotificationManager)
        {
            // A zero step would make the maximum equal the minimum and leave the percentage
            // formula with a zero-width range.
            if (zoomStep <= 0) {
                throw new ArgumentOutOfRangeException(nameof(zoomStep), zoomStep, "Must be a positive, non-zero integer.");
            }
            
            this._zoomStep = zoomStep;
            // With the default step of 0.15 the maximum is 1.0 + 7.5 = 8.5.
            this._zoomMaximum = ZOOM_MINIMUM + (_zoomStep * 50);
        }

        #endregion

        /// <summary>
        /// Only posts a notice; the calling command still runs afterwards.
        /// </summary>
        private void ZoomCommandCheck()
        {
            if (!IsValidResolution(Context.VideoResolution))
            {
                DigitalZoomNotificationManager.SendNotification(PhoenixStrings.DigitalPtzCommandFailed, ParentCellId);
            }
        }

		/// <summary>
		/// This propety doesn't really do anything in the Digital PTZ Zoom.  Digital Zoom Component doesn't have the
		/// retry mechanism required by the PtzController to schedule a zoom update
		/// </summary>
		public bool ZoomUpdatesEnabled
		{
			get { return false; }
			set { }
		}

		public bool CameraGivesZoomFeedback
		{
			get { return false; }
			set { }
		}

		public bool CameraCanZoom
		{
			get { return true; }
			set { }
		}

		#region Zoom Methods

		/// <summary>
		/// Returns the zoom level between the minimum and maximum zoom, converted to an int between 0 and 100 for the UI
		/// </summary>
		public int CurrentZoomPercentage
        {
			get
	        {
		        var maximum = _zoomMaximum;
		        const double minimum = ZOOM_MINIMUM;
			    
				// Example with step 0.15: a factor of 4.75 gives (4.75 - 1) / 7.5 * 100 = 50; the
				// cast truncates toward zero.
				return (int)((((Context.CurrentZoomPercentage - minimum) / (maximum - minimum))) * 100);
	        }
			set
			{
				// ZoomToPercent's task is not awaited; the change notice fires right after its
				// synchronous work.
				ZoomToPercent(value);
				NotifyPropertyChanged(nameof(CurrentZoomPercentage));
			}
		}

		public Task ZoomInContinuous()
		{
			ZoomCommandCheck();
			// Hands ZoomIn to the base class's Schedule rather than calling it directly.
			return Schedule(() => ZoomIn());
		}

		public Task ZoomOutContinuous()
		{
			ZoomCommandCheck();
			return Schedule(() => ZoomOut());
		}

		public Task ZoomToPercent(int zoomPercent)
		{
			ZoomCommandCheck();
            // A factor already at either limit stops here only when the requested percentage
            // points past that same limit.
            if ((Context.CurrentZoomPercentage >= _zoomMaximum && zoomPercent >= 100) || (Context.CurrentZoomPercentage <= ZOOM_MINIMUM && zoomPercent <= 0))
			{
				return Stop();
			}
            var originalZoom = Context.CurrentZoomPercentage;

			// Example with maximum 8.5: zoomPercent 40 gives 0.4 * 7.5 + 1 = 4.0. Values outside
			// 0–100 are not clamped and map beyond the range unless the factor already sits at
			// that limit.
			var newZoom = (zoomPercent / 100.0) * (_zoomMaximum - ZOOM_MINIMUM) + ZOOM_MINIMUM;

		    // UpdateCropBounds takes no arguments, so the new factor must already be in the
		    // context when it runs.
		    Context.CurrentZoomPercentage = newZoom;
            if (!UpdateCropBounds())
            {
                Context.CurrentZoomPercentage = originalZoom;
            }

            return Task.FromResult(0);
		}

		public Task ZoomIn()
		{
			ZoomCommandCheck();
            // The limit is checked before stepping, so a factor just below the maximum can end up
            // to one step above it.
            if (Context.CurrentZoomPercentage >= _zoomMaximum)
			{
				return Stop();
			}

		    Context.CurrentZoomPercentage += _zoomStep;
		    if (!UpdateCropBounds())
		    {
		        Context.CurrentZoomPercentage -= _zoomStep;
		    }

		    return Task.FromResult(0);
		}

		public async Task ZoomIn(TimeSpan duration)
		{
			ZoomCommandCheck();
            await ZoomInContinuous();

            // The if guards only the delay; Stop runs in every case, so a zero or negative
            // duration starts and at once stops.
            if (duration.TotalMilliseconds > 0)
                await Task.Delay(duration);
                    await Stop();
                    }

		public Task ZoomInOnPoint(Point point, TimeSpan duration)
		{
			ZoomCommandCheck();
			// The point is not used; this is a plain timed ZoomIn.
			return ZoomIn(duration);
		}

		public Task ZoomOut()
		{
			ZoomCommandCheck();
            if (Context.CurrentZoomPercentage <= ZOOM_MINIMUM)
			{
				return Stop();
			}

		    Context.CurrentZoomPercentage -= _zoomStep;
		    if (!UpdateCropBounds())
		    {
		        Context.CurrentZoomPercentage += _zoomStep;
		    }

		    return Task.FromResult(0);
		}

		public async Task ZoomOut(TimeSpan duration)
        {
			ZoomCommandCheck();
            await ZoomOutContinuous();

			// As in ZoomIn, only the delay depends on the duration; Stop always follows.
			if (duration.TotalMilliseconds > 0)
                await Task.Delay(duration);
			await Stop();
		}

		public Task ZoomOutOnPoint(Point point, TimeSpan duration)
		{
			ZoomCommandCheck();
			// The point is not used; this is a plain timed ZoomOut.
			return ZoomOut(duration);
		}

		public void StopCurrentZoomUpdate()
		{
		}

		public void ScheduleZoomUpdate()
        {
        }

        #endregion

        public void Initialize(Interfaces.Ptz.IPtzAdapter ptzAdapter)
		{
			//nop
		}
	}
}
