// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Interfaces.Custom;

    public interface ISerTabUpdate
    {
        ISerCellGridDefinition CellGridDefinition { get; }

        System.Guid OriginatorTabInstanceId { get; }

        ISerTab Tab { get; }
    }
}
