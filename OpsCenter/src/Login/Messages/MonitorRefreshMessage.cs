/*
 * Empty MvvmLight message whose type alone signals subscribers after device and monitor setup.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Login.Messages
{
    public class MonitorRefreshMessage : MessageBase
    {
    }
}
