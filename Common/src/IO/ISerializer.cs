namespace Common.IO
{
    /// <summary>
    /// Reads an object from a JSON file.
    /// </summary>
    public interface ISerializer
    {
        T Deserialize<T>(string path);
    }
}
