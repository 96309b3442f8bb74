// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    /// <summary>What the server needs to create a situation (event type); its other settings are saved on the created one.</summary>
    public class SerNewSituation
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public int Severity { get; set; }
    }
}
