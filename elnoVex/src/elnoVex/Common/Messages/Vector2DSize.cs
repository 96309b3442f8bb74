namespace elnoVex.Common.Messages
{
  /// <summary>Two values of the screen: a size (width, height) or a position (x, y), as the command wrappers take them.</summary>
  public struct Vector2DSize
  {
    public Vector2DSize(int a, int b)
    {
      A = a;
      B = b;
    }

    public Vector2DSize(uint a, uint b) : this((int)a, (int)b)
    {
    }

    public int A { get; }

    public int B { get; }
  }
}
