using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Message to indicate that monitors layout may need update
    /// </summary>
    public class UpdateMonitorsLayoutMessage : MessageBase
    {
        
    }
}
