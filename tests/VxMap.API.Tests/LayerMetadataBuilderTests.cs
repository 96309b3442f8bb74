using System;
using VxMap.API.Models;
using VxMap.API.Models.Geometry;
using Xunit;

namespace VxMap.API.Tests
{
    public class LayerMetadataBuilderTests
    {
        [Fact]
        public void BuildLabelsByTheOnlyFieldAndKeepsTheSettings()
        {
            var name = new Field("NAME", 50);

            LayerMetadata<MapPoint> metadata = new LayerMetadata<MapPoint>.Builder()
                .AddFields(new[] { name })
                .SetToolTipDefinition("{NAME}")
                .MarkAsBaseLayer();

            Assert.Same(name, Assert.Single(metadata.Fields));
            Assert.Equal("{NAME}", metadata.ToolTipDefinition);
            Assert.Equal(LayerTypes.Base, metadata.LayerType);
            Assert.NotNull(metadata.LabelDefinition);
        }

        [Fact]
        public void ALayerWithoutFieldsIsRefused()
        {
            Assert.Throws<InvalidOperationException>(() => new LayerMetadata<MapPoint>.Builder().Build());
        }
    }
}
