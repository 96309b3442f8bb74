namespace Dranetia.Phoenix.Interfaces.Windows
{
    /// <summary>Told of video windows (by handle) whose size or place has changed.</summary>
    public interface IWindowDimensionChangeProvider
    {
        void Push(long windowHandle);
    }
}
