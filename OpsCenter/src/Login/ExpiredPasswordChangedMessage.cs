using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Sent when an expired password was changed: the new password and the user it belongs to, to log in with.
    /// </summary>
    public class ExpiredPasswordChangedMessage
    {
        public ExpiredPasswordChangedMessage(IHaveMaskedText newPassword, string userName)
        {
            NewPassword = newPassword;
            UserName = userName;
        }

        public IHaveMaskedText NewPassword { get; }

        public string UserName { get; }
    }
}
