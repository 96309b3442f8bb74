// Kept in the data types assembly so that the server SDK's interfaces and the common library name one type.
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
