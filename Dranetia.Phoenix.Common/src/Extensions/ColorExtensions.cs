using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Colours packed into integers, as settings and Win32 keep them.</summary>
    public static class ColorExtensions
    {
        /// <summary>Packs as 0xAABBGGRR.</summary>
        public static int PackABGR(this Color color) => (color.A << 24) | (color.B << 16) | (color.G << 8) | color.R;

        public static Color UnpackABGR(int packed) => Color.FromArgb((byte)(packed >> 24), (byte)packed, (byte)(packed >> 8), (byte)(packed >> 16));

        public static Color UnpackABGR(uint packed) => UnpackABGR(unchecked((int)packed));

        /// <summary>The Win32 COLORREF (0x00BBGGRR).</summary>
        public static uint ToOle(this Color color) => (uint)((color.B << 16) | (color.G << 8) | color.R);
    }
}
