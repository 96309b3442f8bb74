/*
 * Empty Messenger payload that LoginManager sends whenever its view state changes.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Login
{
    public class LoginViewStateChangedMessage : MessageBase
    {
    }
}
