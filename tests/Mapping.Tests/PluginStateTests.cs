using Xunit;

namespace Mapping.Tests
{
    public class PluginStateTests
    {
        [Fact]
        public void Parses_drawing_position_zoom_and_system()
        {
            var state = new PluginState("d1|10.5|20|1.25|sys");
            Assert.Equal("d1", state.drawingid);
            Assert.Equal(10.5, state.left);
            Assert.Equal(20, state.top);
            Assert.Equal(1.25, state.zoomlevel);
            Assert.Equal("sys", state.systemId);

            // The four-field form has no system; a shorter state sets nothing.
            Assert.Null(new PluginState("d1|1|2|3").systemId);
            Assert.Null(new PluginState("d1|1|2").drawingid);
        }
    }
}
