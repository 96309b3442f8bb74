/*
 * Adds nothing to BaseMousePtzCapability beyond a constructor that passes the target through.
 */
namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public class MouseNullPtzCapability : BaseMousePtzCapability
    {
        public MouseNullPtzCapability(ICanMousePtz mousePtzAble) : base(mousePtzAble)
        {            
        }
    }
}
