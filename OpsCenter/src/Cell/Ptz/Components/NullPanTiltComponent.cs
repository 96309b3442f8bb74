/*
 * Acts as a pan/tilt component that does nothing: each movement and Stop returns an already
 * completed task, so awaiting callers continue at once and no command goes anywhere.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class NullPanTiltComponent : IPanTiltComponent
    {

		#region IPanTiltComponent

		/// <summary>
		/// Rotation is the only member that keeps state; a value set here reads back unchanged but
		/// moves nothing.
		/// </summary>
		public VideoRotation Rotation
		{
            get; set;
		}

		public Task PanLeft()
		{
			return Task.CompletedTask;
		}

		public Task PanRight()
		{
            return Task.CompletedTask;
        }

		public Task TiltUp()
		{
            return Task.CompletedTask;
        }

		public Task TiltDown()
		{
            return Task.CompletedTask;
        }

		public Task Stop()
		{
            return Task.CompletedTask;
        }
		/// <summary>
		/// Never raised in this class, so subscribers get no calls.
		/// </summary>
		public event EventHandler CommandExecuted;
		public IList<PtzErrorCondition> ErrorConditions
		{
			get
			{
				return new List<PtzErrorCondition>();
			}
		}

		#endregion
	}
}
