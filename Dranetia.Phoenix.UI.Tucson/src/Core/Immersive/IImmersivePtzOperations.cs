/*
 * Extends the core immersive PTZ contract with current divider and zoom reads, sub-cell
 * hit-testing, zooming around a point given in percents, state restore and size/position change
 * subscription.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    public interface IImmersivePtzOperations : IImmersivePtzOperationsCore
    {
        DividerValues CurrentDividerValues { get; }
        double CurrentZoomLevel { get; }
        SubCell DetermineSubCell(Point cellPoint);
        SubCell DetermineSubCell(Point cellPoint, DividerValues dividerValues);
        Rect TopSubCellAreaPercents { get; }
        Rect BottomSubCellAreaPercents { get; }
        /// <summary>
        /// Dispose is declared here without IDisposable, so a using statement won't accept this
        /// interface.
        /// </summary>
        void Dispose();
        Tuple<double, double, double> GetLastRequestedCoordinates();
        Task RestoreState();
        Task RestoreState(double x, double y, double z);
        Task ZoomInOnPoint(Point pointPercents);
        Task ZoomOutOnPoint(Point pointPercents);
        void SubscribeToSizeAndPositionChanges();
        void UnsubscribeFromSizeAndPositionChanges();
    }
}
