/*
 * Exposes whether a login attempt is under way, with change notification.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.UI.Login
{
    public interface IHaveLoginState : INotifyPropertyChanged
    {
        bool LoginAttemptInProgress { get; }
    }
}
