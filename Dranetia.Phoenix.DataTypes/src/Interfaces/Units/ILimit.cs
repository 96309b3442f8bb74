namespace Dranetia.Phoenix.Interfaces.Units
{
    /// <summary>The range one PTZ axis can take.</summary>
    public interface ILimit
    {
        T Min<T>();

        T Max<T>();

        int Min();

        int Max();
    }

    /// <summary>The ranges of a PTZ camera's positions (X, Y, Z, ...) and velocities (VX, ...).</summary>
    public interface ILimits
    {
        ILimit X { get; }

        ILimit Y { get; }

        ILimit Z { get; }

        ILimit VX { get; }

        ILimit VY { get; }

        ILimit VZ { get; }

        ILimit Focus { get; }

        ILimit VFocus { get; }

        ILimit Iris { get; }

        ILimit VIris { get; }
    }
}
