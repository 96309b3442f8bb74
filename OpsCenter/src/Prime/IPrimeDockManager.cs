/*
 * Contract for moving Prime between a tab window and a standalone window, tracking which window
 * holds it, its dock side and the last side used.
 */
using Dranetia.Phoenix.Common.Constants;

namespace Dranetia.Phoenix.UI.Prime
{
    public interface IPrimeDockManager
    {
        /// <summary>
        /// side defaults to NONE and doWindowRepositionLogic to true.
        /// </summary>
        void DockPrimeInTabWindow(ICanDockPrime dockCandidate, PrimeDockPosition side = PrimeDockPosition.NONE, bool doWindowRepositionLogic = true);
        PrimeWindow UndockPrimeToStandaloneWindow();
        bool IsPrimeHere(ICanDockPrime window);
        ICanDockPrime PrimeCurrentWindow { get; set; }
        bool IsPrimeDocked { get; }
        bool IsDragAndDockEnabled { get; }
        PrimeWindowViewModel PrimeWindowViewModel { get; set; }
        PrimeDockPosition GetPrimeDockPosition(ICanDockPrime window);
        PrimeDockPosition LastPrimeDockPosition { get; set; }
        bool SwapPrimeSide();
    }
}
