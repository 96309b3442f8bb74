// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    public class SerCoordinate
    {
        public SerCoordinate()
        {
        }

        public SerCoordinate(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
