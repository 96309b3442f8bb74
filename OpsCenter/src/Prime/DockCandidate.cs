/*
 * Pairs an optional dock target with the side it would dock on and forwards show and hide
 * indicator requests to it. A null target, as the parameterless constructor makes, turns both
 * calls into no-ops.
 */
using Dranetia.Phoenix.Common.Constants;

namespace Dranetia.Phoenix.UI.Prime
{
    public class DockCandidate 
    {
        internal readonly ICanDockPrime Candidate;
        internal readonly PrimeDockPosition Side;

        /// <summary>
        /// Gives an empty candidate with a null target and the default side.
        /// </summary>
        public DockCandidate()
            :this(null, default(PrimeDockPosition))
        {
        }

        public DockCandidate(ICanDockPrime candidate, PrimeDockPosition side)
        {
            Candidate = candidate;
            Side = side;
        }

        internal void DisplayDockIndicator()
        {
            if (Candidate == null)
            {
                return;
            }
            Candidate.DisplayDockIndicator(Side);
            
        }

        internal void HideDockIndicator()
        {
            if (Candidate == null)
            {
                return;
            }
            Candidate.HideDockIndicator();
        }
    }
}
