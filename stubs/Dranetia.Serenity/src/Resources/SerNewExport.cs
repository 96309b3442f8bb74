// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources
{
    using Dranetia.Serenity.Interfaces;

    public class SerNewExport : ISerNewExport
    {
        public object Export_Clips { get; set; }

        public string SystemId { get; set; }

        public string Name { get; set; }

        public object Protect { get; set; }
    }
}
