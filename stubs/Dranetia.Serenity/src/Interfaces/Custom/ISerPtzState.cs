// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using Dranetia.Serenity.Resources.Custom;

    public interface ISerPtzState
    {
        System.Windows.Rect CropBounds { get; }

        SerCoordinate ImmersiveCoordinate { get; }

        double ImmersiveDividerPos { get; }

        bool IsImmersiveDividerDynamic { get; }

        bool IsNull();

        System.Windows.Size VideoResolution { get; }

        double ZoomPercentage { get; }
    }
}
