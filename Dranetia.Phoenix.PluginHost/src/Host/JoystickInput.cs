namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>Joystick axes, scaled into the limits a plug-in set, as they are sent to it.</summary>
    public class JoystickInput
    {
        public int X { get; set; }

        public int Y { get; set; }

        public int Z { get; set; }

        public int U { get; set; }
    }
}
