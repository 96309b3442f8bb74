namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Picks how video is shown: native video behind chroma keys, or application images.
    /// </summary>
    public enum VideoScreen
    {
        Unknown,
        /// <summary>
        /// The type of video screen to use when using ElnoVex for stream video.
        /// </summary>
        ChromaKey,
        /// <summary>
        /// The type of video screen to use when only application images should be used for video.
        /// </summary>
        Image,
    }
}
