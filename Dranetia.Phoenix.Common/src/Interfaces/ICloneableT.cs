namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>A model that makes a copy of itself, typed as itself.</summary>
    public interface ICloneable<out T>
    {
        T Clone();
    }
}
