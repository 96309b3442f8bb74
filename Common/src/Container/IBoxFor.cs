namespace Common.Container
{
    /// <summary>
    /// Hands out the current instance of T that its holder keeps.
    /// </summary>
    public interface IBoxFor<out T>
    {
        T Item { get; }
    }
}
