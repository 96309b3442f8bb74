// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public interface ISerCellDefinition
    {
        uint Column { get; set; }

        uint Height { get; set; }

        uint Index { get; set; }

        uint Row { get; set; }

        uint Width { get; set; }
    }
}
