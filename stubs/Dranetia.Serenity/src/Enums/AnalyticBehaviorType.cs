// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Enums
{
    /// <summary>The kind of an analytic rule: a zone, a wrong-way zone or a counting line (the other names are the same kinds).</summary>
    public enum AnalyticBehaviorType
    {
        Zone,
        Wrongway,
        Counter,
        zone = Zone,
        ZONE = Zone,
        ObjectCounter = Counter,
        Counting = Counter,
        LineCrossing = Counter,
    }
}
