// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    public class SerNewMarker
    {
        public int? VxCameraNumber { get; set; }

        public SerResourceRef ResourceRef { get; set; }

        public SerNewMarker()
        {
        }

        public SerNewMarker(float x, float y, float angle, string name, int? vxCameraNumber)
        {
            X = x;
            Y = y;
            Angle = angle;
            Name = name;
            VxCameraNumber = vxCameraNumber;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public float Angle { get; set; }

        public string Name { get; set; }
    }
}
