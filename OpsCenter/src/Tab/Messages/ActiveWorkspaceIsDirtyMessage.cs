/*
 * Carries no data; receivers react only to the message type arriving.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class ActiveWorkspaceIsDirtyMessage : MessageBase
    {
    }
}
