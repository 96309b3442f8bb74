/*
 * IEventInfo implementation that holds no state and does nothing.
 */
namespace Dranetia.Phoenix.EventViewer.Services.SystemMgr.Types
{
    internal class EventInfo:IEventInfo
    {
        public EventInfo()
        {
            
        }
    }
}
