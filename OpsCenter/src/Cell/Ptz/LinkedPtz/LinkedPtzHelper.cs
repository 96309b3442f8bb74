using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz
{
    /// <summary>
    /// The linked PTZ of one video cell: whether its camera has linked PTZ cameras, whether the cell is in linked PTZ
    /// mode, and centring the linked cameras on a point of the cell.
    /// </summary>
    public class LinkedPtzHelper : ILinkedPtzOperations
    {
        private readonly VideoCellViewModelBase _cell;
        private readonly ILinkedPtzManager _linkedPtzManager;

        public LinkedPtzHelper(VideoCellViewModelBase cell, ILinkedPtzManager linkedPtzManager)
        {
            _cell = cell;
            _linkedPtzManager = linkedPtzManager;
        }

        public bool IsLinkedPtzAvailable { get; private set; }

        public bool IsLinkedPtzEnabled { get; set; }

        public bool IsInLinkedPtzMode => IsLinkedPtzEnabled;

        /// <summary>Looks again whether the cell's camera has linked PTZ cameras; without them linked mode ends.</summary>
        public void SetIsLinkedPtzAvailable()
        {
            IsLinkedPtzAvailable = _cell.DataSource != null && _linkedPtzManager != null
                && _linkedPtzManager.IsLinkedPtzAvailable(new DataSourceModel(_cell.DataSource));
            if (!IsLinkedPtzAvailable)
            {
                IsLinkedPtzEnabled = false;
            }
        }

        /// <summary>Takes linked PTZ mode back from the cell's saved state.</summary>
        public Task RestoreState(ISerCell cellInfo)
        {
            SetIsLinkedPtzAvailable();
            IsLinkedPtzEnabled = IsLinkedPtzAvailable && cellInfo != null && cellInfo.IsInLinkedPtzMode;
            return Task.CompletedTask;
        }

        /// <summary>Centres the linked cameras on the point, given in fractions of the cell (0..1).</summary>
        public void CenterOnPoint(Point point) => CenterLinkedCamerasOnPoint(point.X, point.Y, 0);

        public void CenterLinkedCamerasOnPoint(double x, double y, double z)
        {
            if (!IsLinkedPtzEnabled || _cell.DataSource == null)
            {
                return;
            }
            _cell.DataSource.GetPtzControllerFromCache()
                .ContinueWith(t => _linkedPtzManager.SendLinkedPtzPoint(t.Result, x, y), TaskContinuationOptions.OnlyOnRanToCompletion)
                .RunAsync();
        }

        public void CleanUp()
        {
            IsLinkedPtzEnabled = false;
            IsLinkedPtzAvailable = false;
        }
    }
}
