namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// Reads and writes an object as a file.
    /// </summary>
    public interface IFileSerializer
    {
        T Deserialize<T>(string path);

        void Serialize<T>(string path, T value, bool createDirectory);
    }
}
