using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Class ExportClipsSerDataUpdatedMessage.
    /// </summary>
    public class ExportClipsSerDataUpdatedMessage : MessageBase
    {
    }
}
