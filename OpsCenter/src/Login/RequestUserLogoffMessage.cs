/*
 * Messenger payload asking for a user logoff. ForceLogoff comes from the constructor and defaults
 * to false; RequestSaveWorkspace is set separately.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Login
{
    internal class RequestUserLogoffMessage : MessageBase
    {
        public bool ForceLogoff;
        public bool RequestSaveWorkspace { get; set; }

        public RequestUserLogoffMessage(bool forceLogoff = false)
        {
            ForceLogoff = forceLogoff;
        }
    }
}
