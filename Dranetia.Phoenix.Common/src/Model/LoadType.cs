namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>What a load figure of a system measures.</summary>
    public enum LoadType
    {
        CPU,
        GPU,
        Memory
    }
}
