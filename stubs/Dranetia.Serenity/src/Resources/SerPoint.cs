// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public SerPoint()
        {
        }

        public SerPoint(System.Windows.Point point)
        {
            X = point.X;
            Y = point.Y;
        }
    }
}
