// Stand-in for InputSimulator's WindowsInput.Native.VirtualKeyCode: the Windows virtual-key codes that the product sends.
namespace WindowsInput.Native
{
    public enum VirtualKeyCode : ushort
    {
        TAB = 0x09,
        RETURN = 0x0D,
        SHIFT = 0x10,
        CONTROL = 0x11,
        LEFT = 0x25,
        UP = 0x26,
        RIGHT = 0x27,
        DOWN = 0x28,
        ADD = 0x6B,
        SUBTRACT = 0x6D
    }
}
