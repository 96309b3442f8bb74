namespace Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick
{
    /// <summary>
    /// A Spacemouse Pro report: each axis of the knob (tilt X/Y, twist Z, push/pull U) reads from -350 to 350.
    /// </summary>
    public class SpacemouseProData : JoystickDataBase
    {
        public const int AXIS_LIMIT = 350;

        public override int MinimumX => -AXIS_LIMIT;
        public override int MaximumX => AXIS_LIMIT;
        public override int MinimumY => -AXIS_LIMIT;
        public override int MaximumY => AXIS_LIMIT;
        public override int MinimumZ => -AXIS_LIMIT;
        public override int MaximumZ => AXIS_LIMIT;
        public override int MinimumU => -AXIS_LIMIT;
        public override int MaximumU => AXIS_LIMIT;
        public override bool HasU => true;
    }
}
