/*
 * Handles Serenity joystick input by passing the x, y and z axes of each event to the PTZ action
 * processor, inside the base class's joystick operation.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Serenity
{
    public class SerenityJoystickComponent : JoystickComponent
    {
        public SerenityJoystickComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId)
            : base(ptzAdapterProvider, cellId)
        {

        }

        public override Task HandleJoystickData(int x, int y, int z, int u)
        {
            return JoystickOperation(desiredTiltDeg => PtzActionProcessor.PTZ(x, y, z));
        }
    }
}
