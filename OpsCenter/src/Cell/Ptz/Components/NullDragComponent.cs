/*
 * Do-nothing drag component: Drag completes at once without moving anything, and CommandExecuted
 * is never raised by this class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class NullDragComponent : IDragComponent
    {
        public Task Drag(Point pointPercentagesStart, Point pointPercentagesEnd, bool slide)
        {
			    return Task.FromResult(false);
        }

		public event EventHandler CommandExecuted;
		public IList<PtzErrorCondition> ErrorConditions
		{
			get
			{
				// A fresh empty list on each read, so additions by callers are discarded.
				return new List<PtzErrorCondition>();
			}
		}
	}
}
