/*
 * Names the camera marker subtype strings: fixed, PTZ, immersive, or none.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    public static class MarkerSubTypes
    {
        public const string FIXED = "Fixed";
        public const string PTZ = "Ptz";
        public const string IMMERSIVE = "Immersive";
        public const string NONE = "None";
    }
}
