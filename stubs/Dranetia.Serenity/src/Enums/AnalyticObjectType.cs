// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Enums
{
    public enum AnalyticObjectType
    {
        Person,
        Vehicle,
        Human,
    }
}
