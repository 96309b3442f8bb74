using DataTypes.Constants;
using Xunit;

namespace DataTypes.Tests
{
    public class JoystickDataTests
    {
        [Fact]
        public void DecodesDirectionsAndTheDirectionId()
        {
            var data = new JoystickData(80, 50, 10, 100);

            Assert.True(data.IsRight);
            Assert.False(data.IsLeft);
            Assert.False(data.IsUp || data.IsDown);
            Assert.True(data.IsZoomOut);
            Assert.True(data.IsPushed);
            Assert.False(data.IsCentered);
            Assert.Equal("X100Y50Z0U100", data.DirectionId);
        }

        [Fact]
        public void OnlyTheEndValuesCountAsPushedOrPulled()
        {
            Assert.False(new JoystickData(50, 50, 50, 99).IsPushed);
            Assert.True(new JoystickData(50, 50, 50, 0).IsPulled);
            Assert.True(new JoystickData(50, 50, 50, 50).IsCentered);
        }
    }
}
