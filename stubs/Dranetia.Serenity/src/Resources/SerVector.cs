// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    /// <summary>A direction anchored at a point; the angle is in whole degrees.</summary>
    public class SerVector
    {
        public double X { get; set; }
        public double Y { get; set; }
        public int Angle { get; set; }
    }
}
