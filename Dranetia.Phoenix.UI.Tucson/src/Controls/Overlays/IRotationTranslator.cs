/*
 * Each VideoRotation has one implementation that maps normalized points into pixel positions
 * within a view offset and size. The corner methods take both corners because a rotation can swap
 * which input corner becomes each output corner.
 */
using System.Drawing;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Overlays
{
    internal interface IRotationTranslator
    {
        VideoRotation Rotation { get; }

        Point Apply(Point viewOffset, Size viewSize, System.Windows.Point normalizedPoint);

        Point ApplyUpperLeft(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight);
        Point ApplyBottomRight(Point viewOffset, Size viewSize, System.Windows.Point upperLeft, System.Windows.Point bottomRight);
    }
}
