// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Interfaces;

    public class SerNewAnalyticConfig : ISerNewAnalyticConfig
    {
        public float? MinConfidence { get; set; }
        public string PtzPresetName { get; set; }
        public SerResolution Size { get; set; }
    }
}
