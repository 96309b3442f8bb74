/*
 * Reports a cell with no split: no point is on a divider or in a PTZ-able view, and every size and
 * position reads as zero.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class NullSplitCellComponent : ISplitCellComponent
    {
        /// <summary>
        /// Both point checks are virtual, so a subclass can report hits while sizes stay zero.
        /// </summary>
        public virtual bool IsPointOnDivider(Point cellPoint)
		{
			return false;
		}

        public double GetHeightOfBottomSubCell(Size totalViewSize)
		{
			return 0;
		}

		public virtual bool IsPointInPtzableView(Point cellPoint)
		{
			return false;
		}

		public double DividerHeight { get { return 0; } }
		/// <summary>
		/// A set is dropped, so reads still give 0 afterwards.
		/// </summary>
		public double DividerPosition { get { return 0; } set { ; } }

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
