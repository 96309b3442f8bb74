namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// Responsible for toggling full screen virtual device
    /// </summary>
    public interface ICanToggleFullScreen
    {
        /// <summary>
        /// Hide/Reveal virtual device content depending on if the plugin is in single/video only view mode
        /// </summary>
        void ToggleFullScreen();
    }
}
