// Stand-in for the video server's client SDK (Dranetia.Serenity): one cell of a cell grid, where it sits and what it spans.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerCellDefinition : ISerCellDefinition
    {
        public uint Column { get; set; }

        public uint Height { get; set; }

        public uint Index { get; set; }

        public uint Row { get; set; }

        public uint Width { get; set; }
    }
}
