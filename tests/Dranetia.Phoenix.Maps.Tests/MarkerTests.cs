using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Phoenix.Maps.Models;
using Xunit;

namespace Dranetia.Phoenix.Maps.Tests
{
    public class MarkerTests
    {
        private static MapMarkerModel Camera(string name, int? number) =>
            new MapMarkerModel(new Point(10, 20), "m1", new RelatedResourceModel("ds1", MapResourceType.DataSource, number, name))
            {
                TargetType = IconTargetType.Fixed,
                TargetState = IconTargetState.Online,
                Status = MapMarkerStatus.Unchanged
            };

        [Fact]
        public void Situations_change_the_icon_and_an_alarm_leaves_the_state_underneath()
        {
            var marker = Camera("Lobby", 7);
            Assert.Equal("Fixed-Online-Unselected", marker.IconName.IconKey);

            Assert.True(marker.UpdateFromSituation("system/alarm_active"));
            Assert.Equal("Fixed-Alert-Unselected", marker.IconName.IconKey);
            Assert.False(marker.UpdateFromSituation("system/unrelated"));

            Assert.True(marker.UpdateFromSituation("system/alarm_inactive"));
            Assert.Equal("Fixed-Online-Unselected", marker.IconName.IconKey);

            // An offline source shows offline even while its alarm is active.
            marker.UpdateFromSituation("system/data_source_offline");
            marker.UpdateFromSituation("system/alarm_active");
            Assert.Equal("Fixed-Offline-Unselected", marker.IconName.IconKey);
        }

        [Fact]
        public void Unknown_markers_keep_one_icon_whatever_their_state()
        {
            var marker = new MapMarkerModel { TargetType = IconTargetType.Unknown };
            marker.UpdateFromSituation("system/alarm_active");
            Assert.Equal("Unknown-Unselected", marker.IconName.IconKey);
        }

        [Fact]
        public void Moving_a_marker_marks_it_for_saving_and_a_zero_move_does_not()
        {
            var marker = Camera("Lobby", 7);
            marker.Move(new Vector(0, 0));
            Assert.False(marker.IsDirty);

            marker.Move(new Vector(5, -5));
            Assert.Equal(new Point(15, 15), marker.Location);
            Assert.True(marker.IsDirty);
            Assert.True(marker.Status.HasFlag(MapMarkerStatus.Modified));
        }

        [Fact]
        public void Filtering_hides_markers_that_miss_the_text_or_the_ids()
        {
            var marker = Camera("Lobby", 112);
            var none = new List<string>();

            Assert.False(marker.UpdateFilter("12", none));
            Assert.False(marker.IsFiltered);
            Assert.True(marker.UpdateFilter("garage", none));
            Assert.True(marker.IsFiltered);

            Assert.True(marker.UpdateFilter("lobby", new List<string> { "DS1" }));
            Assert.False(marker.IsFiltered);
            marker.UpdateFilter("lobby", new List<string> { "ds2" });
            Assert.True(marker.IsFiltered);

            marker.UpdateFilter(string.Empty, none);
            Assert.False(marker.IsFiltered);
        }

        [Fact]
        public void Server_resource_types_and_door_situations_are_read_by_name()
        {
            Assert.Equal(MapResourceType.AccessPoint, MapModelExtensions.GetMapResourceType("accesspoint"));
            Assert.Equal(MapResourceType.Unknown, MapModelExtensions.GetMapResourceType(" "));
            Assert.Equal(Dranetia.Phoenix.Common.Model.AccessStatus.Propped, "system/access_door_propped".ToNewAccessStatus());
            Assert.Equal(Dranetia.Phoenix.Common.Model.AccessStatus.Unknown, "system/access_door_unknown".ToNewAccessStatus());
        }
    }
}
