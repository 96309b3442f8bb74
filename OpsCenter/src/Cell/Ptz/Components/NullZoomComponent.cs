/*
 * Acts as a zoom component that does nothing: each zoom command returns an already completed task
 * and changes no state, and the status properties read false or zero whatever is assigned to them.
 * The scheduling methods and Initialize are empty, so the call order does not matter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
	public class NullZoomComponent : IZoomComponent
	{
        /// <summary>
        /// Zero velocity; like ZoomUpdateInterval, it can only be read from this class and its
        /// subclasses.
        /// </summary>
        protected int ContinuousZoomVelocity => 0;

        /// <summary>
        /// TimeSpan.MaxValue, so no interval is ever reached.
        /// </summary>
        protected TimeSpan ZoomUpdateInterval => TimeSpan.MaxValue;

		public bool ZoomUpdatesEnabled
		{
			get { return false; }
			set { }
		}

        /// <summary>
        /// Assigning a percentage is dropped, so a read right after a set of 50 still gives 0.
        /// </summary>
        public int CurrentZoomPercentage
		{
			get { return 0; }
			set { }
		}

		public bool CameraGivesZoomFeedback
		{
			get { return false; }
			set { }
		}

		public bool CameraCanZoom
		{
			get { return false; }
			set { }
		}

		#region Zoom Methods

		public Task ZoomInContinuous()
		{
			// The return type is plain Task, so callers see no true value, only a finished task
			// that resumes them at once.
			return Task.FromResult(true); 
        }

		public Task ZoomOutContinuous()
		{
            return Task.FromResult(true);
        }

		public Task ZoomToPercent(int zoomPercent)
		{
            return Task.FromResult(true);
        }

		public Task ZoomIn()
		{
            return Task.FromResult(true);
        }

        public Task ZoomIn(TimeSpan duration)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The point and duration are ignored; the task is already complete, so no wait happens.
        /// </summary>
        public Task ZoomInOnPoint(Point point, TimeSpan duration)
		{
            return Task.FromResult(true);
        }

        public Task ZoomOut()
		{
            return Task.FromResult(true);
        }

		public Task ZoomOut(TimeSpan duration)
		{
            return Task.FromResult(true);
        }

		public Task ZoomOutOnPoint(Point point, TimeSpan duration)
		{
            return Task.FromResult(true);
        }

        public Task Stop()
		{
            return Task.FromResult(true);
        }

        public void StopCurrentZoomUpdate()
        {
            //nop
        }

        public void ScheduleZoomUpdate()
        {
            //nop
        }

        #endregion

        /// <summary>
        /// The adapter is not stored, so no later call reaches it.
        /// </summary>
        public void Initialize(IPtzAdapter ptzAdapter)
        {
            //nop
        }

        /// <summary>
        /// Never raised in this class.
        /// </summary>
        public event EventHandler CommandExecuted;
        public IList<PtzErrorCondition> ErrorConditions
        {
            get
            {
                return new List<PtzErrorCondition>();
            }
        }
    }
}
