/*
 * Holds static keys and tuning values for the UI layer: two messenger message names, a fixed
 * client GUID, a precision value and three millisecond timeouts.
 */
using System;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// All constants and keys used by the phoenix framework.
    /// </summary>
    public class Constants
    {
        public static readonly string WorkspaceManagerLoadedMessage = "WorkspaceManagerLoaded";

        public static readonly string ClosePopupWindowMessage = "ClosePopupWindow";

        public static readonly Guid PhoenixClientId = new Guid ("bc7429d9-9388-48ec-9fed-f2fa2a3a1bfb");

        public static readonly double SerPtzStateCollabTabPrecision = 0.01;

        public static readonly int ZoomMapResetDelayMs = 250;
        /// <summary>
        /// Evaluates to 300 ms (250 + 50); it reads ZoomMapResetDelayMs, so that field must stay
        /// declared above this one.
        /// </summary>
        public static readonly int MaxWaitForZoomMapResetMs = ZoomMapResetDelayMs + 50;
        public static readonly int MaxWaitForExecuteActivateDigitalPtzCommandMs = 250;
    }
}
