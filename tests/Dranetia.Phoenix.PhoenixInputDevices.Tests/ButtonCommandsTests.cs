using Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick;
using Xunit;

namespace Dranetia.Phoenix.PhoenixInputDevices.Tests
{
    public class ButtonCommandsTests
    {
        public static readonly object[][] Buttons =
        {
            new object[] { 0x00000001u, nameof(ButtonCommands.ShowHelpSet) },
            new object[] { 0x00000002u, nameof(ButtonCommands.LastCameraSet) },
            new object[] { 0x00000004u, nameof(ButtonCommands.PrevCameraSet) },
            new object[] { 0x00000008u, nameof(ButtonCommands.NextCameraSet) },
            new object[] { 0x00000010u, nameof(ButtonCommands.CloseIrisSet) },
            new object[] { 0x00000020u, nameof(ButtonCommands.OpenIrisSet) },
            new object[] { 0x00000040u, nameof(ButtonCommands.IncreaseFocusSet) },
            new object[] { 0x00000080u, nameof(ButtonCommands.DecreaseFocusSet) },
            new object[] { 0x00000100u, nameof(ButtonCommands.ActivatePlaybackSet) },
            new object[] { 0x00000200u, nameof(ButtonCommands.AddBookmarkSet) },
            new object[] { 0x00000400u, nameof(ButtonCommands.SnapshotSet) },
            new object[] { 0x00000800u, nameof(ButtonCommands.ActivatePtzSet) },
            new object[] { 0x00001000u, nameof(ButtonCommands.GoHomeSet) },
            new object[] { 0x00002000u, nameof(ButtonCommands.ShowJumpToPopupSet) },
            new object[] { 0x00004000u, nameof(ButtonCommands.ActivateFullScreenSet) },
        };

        private static readonly string[] BitTests =
        {
            nameof(ButtonCommands.ShowHelpSet), nameof(ButtonCommands.LastCameraSet), nameof(ButtonCommands.PrevCameraSet),
            nameof(ButtonCommands.NextCameraSet), nameof(ButtonCommands.CloseIrisSet), nameof(ButtonCommands.OpenIrisSet),
            nameof(ButtonCommands.IncreaseFocusSet), nameof(ButtonCommands.DecreaseFocusSet),
            nameof(ButtonCommands.ActivatePlaybackSet), nameof(ButtonCommands.AddBookmarkSet), nameof(ButtonCommands.SnapshotSet),
            nameof(ButtonCommands.GoHomeSet), nameof(ButtonCommands.ShowJumpToPopupSet), nameof(ButtonCommands.ActivateFullScreenSet),
        };

        private static bool Test(string name, uint bits)
            => (bool)typeof(ButtonCommands).GetMethod(name).Invoke(null, new object[] { bits });

        [Theory]
        [MemberData(nameof(Buttons))]
        public void EachButtonBitGivesItsOwnCommandOnly(uint bit, string command)
        {
            Assert.True(ButtonCommands.AnyButtonsSet(bit));
            foreach (var other in BitTests)
            {
                Assert.Equal(other == command, Test(other, bit));
            }
            Assert.False(ButtonCommands.StopIrisSet(bit));
            Assert.False(ButtonCommands.StopFocusSet(bit));
        }

        [Fact]
        public void BitTestsIgnoreOtherBits()
        {
            Assert.True(ButtonCommands.SnapshotSet(0x400 | 0x1 | 0x80000000));
            Assert.True(ButtonCommands.ActivatePtzSet(0x800));
            Assert.True(ButtonCommands.ActivatePtzSet(0x800 | 0x400));
            Assert.False(ButtonCommands.ActivatePtzSet(0));
            Assert.False(ButtonCommands.AnyButtonsSet(0));
        }

        [Fact]
        public void EitherReleaseBitOfAPairStopsIrisOrFocus()
        {
            Assert.True(ButtonCommands.StopIrisSet(0x10000000));
            Assert.True(ButtonCommands.StopIrisSet(0x20000000));
            Assert.False(ButtonCommands.StopIrisSet(0x40000000 | 0x80000000));
            Assert.True(ButtonCommands.StopFocusSet(0x40000000));
            Assert.True(ButtonCommands.StopFocusSet(0x80000000));
            Assert.False(ButtonCommands.StopFocusSet(0x10000000 | 0x20000000));
        }
    }
}
