using System.Collections.Generic;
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

        [Fact]
        public void Selecting_a_camera_tells_its_bindings_that_the_icon_corner_moved()
        {
            var camera = new CameraData { CenterX = 300, CenterY = 300 };
            var changed = new List<string>();
            camera.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            camera.IsSelected = true;

            // The centre moves up and left by 20 and the corner lies 100 from it: 300 - 20 - 100.
            Assert.Equal(180, camera.ActualCenterX);
            Assert.Contains("ActualCenterX", changed);
            Assert.Contains("ActualCenterY", changed);
        }
    }
}
