/*
 * Presents a Serenity PTZ lock record and a user through the lock-state interface, and treats a
 * missing lock record as unlocked.
 */
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    public class SerenityLockState : ILockState
    {
        private readonly ISerUser _currentUser;
        private readonly SerPtzLockState _ptzLockState;


        #region Constructors

        public SerenityLockState(ISerUser currentUser, SerPtzLockState ptzLockState)
        {
            _currentUser = currentUser;
            _ptzLockState = ptzLockState;
        }

        #endregion

        #region IPtsLockState

        public bool IsLocked
        {
            // The Lock flag is read only after the record is known to exist, so a null record
            // reads as unlocked.
            get { return _ptzLockState != null && _ptzLockState.Lock; }
        }

        public bool IsLockedByCurrentUser
        {
            get
            {
                // Like IsLocked, a null lock state counts as not locked by the current user.
                return _ptzLockState != null && _currentUser.IsSameAs(_ptzLockState.Owner);
            }
        }

        #endregion
    }
}
