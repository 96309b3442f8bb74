// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerPtzState : ISerPtzState
    {
        public SerCoordinate ImmersiveCoordinate { get; set; }

        public double ImmersiveDividerPos { get; set; }

        public bool IsImmersiveDividerDynamic { get; set; }

        public System.Windows.Rect CropBounds { get; set; }

        public bool IsNull() => ImmersiveCoordinate == null && CropBounds.IsEmpty && ZoomPercentage == 0;

        public System.Windows.Size VideoResolution { get; set; }

        public double ZoomPercentage { get; set; }

        public SerPtzState()
        {
            CropBounds = System.Windows.Rect.Empty;
        }

        public SerPtzState(SerCoordinate immersiveCoordinate)
            : this()
        {
            ImmersiveCoordinate = immersiveCoordinate;
        }

        public SerPtzState(double zoomPercentage, System.Windows.Rect cropBounds, System.Windows.Size videoResolution)
        {
            ZoomPercentage = zoomPercentage;
            CropBounds = cropBounds;
            VideoResolution = videoResolution;
        }

        /// <summary>True when both states are null or differ by less than the precision in every value.</summary>
        public static bool AlmostEqual(ISerPtzState a, ISerPtzState b, double precision)
        {
            if (a == null || b == null)
            {
                return a == b;
            }

            bool Near(double x, double y) => Math.Abs(x - y) < precision;
            var ca = a.ImmersiveCoordinate;
            var cb = b.ImmersiveCoordinate;
            return Near(a.ZoomPercentage, b.ZoomPercentage)
                   && a.CropBounds.IsEmpty == b.CropBounds.IsEmpty
                   && (a.CropBounds.IsEmpty || (Near(a.CropBounds.X, b.CropBounds.X) && Near(a.CropBounds.Y, b.CropBounds.Y)
                                                && Near(a.CropBounds.Width, b.CropBounds.Width) && Near(a.CropBounds.Height, b.CropBounds.Height)))
                   && (ca == null ? cb == null : cb != null && Near(ca.X, cb.X) && Near(ca.Y, cb.Y) && Near(ca.Z, cb.Z));
        }
    }
}
