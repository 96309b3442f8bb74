/*
 * Exposes the split layout of an immersive cell: the divider's position and height as fractions of
 * the cell height, and hit tests for whether a point lies on the divider or in the PTZ view. Every
 * value comes live from the immersive operations, and the constructor can set a starting layout.
 */
using System;
using System.Windows;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Immersive;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Immersive
{
    public class ImmersiveSplitCellComponent : PtzComponentBase, ISplitCellComponent
    {
        #region Fields

        private readonly IImmersivePtzOperations _operations;

        #endregion Fields


        public ImmersiveSplitCellComponent(
            IPtzAdapterProvider ptzAdapterProvider,
            Guid cellId, IHaveTucsonController tucsonControllerSource, ImmersivePtzOperationsFactory operationsFactory, 
            bool initializeLayout, CellLayout cellLayout)
            : base(ptzAdapterProvider, cellId)
        {
            _operations = operationsFactory.Get(tucsonControllerSource);
            // When initializeLayout is false, the operations keep their current layout.
            if (initializeLayout)
                _operations.SetCellLayout(cellLayout);
        }



        #region ISplitCellComponent Members

        public double DividerHeight => _operations.CurrentDividerValues.PercentHeightOfDivider;

        /// <summary>
        /// The divider's center as a fraction of the cell height; setting it moves the divider
        /// through the operations.
        /// </summary>
        public double DividerPosition
        {
            get { return _operations.CurrentDividerValues.PercentToCenterOfDivider; }
            set { _operations.SetDividerPosition(value); }
        }

        public bool IsPointOnDivider(Point cellPoint)
        {
            return _operations.DetermineSubCell(cellPoint) == SubCell.Divider;
        }

        /// <summary>
        /// Returns the height below the divider, in the units of totalViewSize.
        /// </summary>
        public double GetHeightOfBottomSubCell(Size totalViewSize)
        {
            double heightOfBottomCell = 0.0;

            // At either extreme the divider is at an edge: at the top the whole height counts as
            // the bottom sub-cell, at the bottom none of it does.
            if (DividerPosition == 0) { heightOfBottomCell = totalViewSize.Height; }
            else if (DividerPosition == 1) { heightOfBottomCell = 0.0; }
            else
            {
                // Bottom edge of the divider, found as its center plus half its height. Example:
                // position 0.5 and divider height 0.1 give 0.55, so a 400-high view leaves 400 -
                // 220 = 180.
                var autonomousY = DividerPosition + (DividerHeight / 2.0);
                heightOfBottomCell = totalViewSize.Height - (autonomousY * totalViewSize.Height);
            }

            return heightOfBottomCell;
        }

        public bool IsPointInPtzableView(Point cellPoint)
        {
            return _operations.DetermineSubCell(cellPoint) == SubCell.PtzView;
        }

        #endregion ISplitCellComponent Members
    }
}
