namespace Dranetia.Phoenix.UI.Core.Constants
{
    /// <summary>
    /// Enums determining the possible types of cameras in this library.
    /// </summary>
    public enum CameraType
    {
        /// <summary>
        /// Whether a camera is fixed or can be steered.
        /// </summary>
        FIXED,
        PTZ
    }
}
