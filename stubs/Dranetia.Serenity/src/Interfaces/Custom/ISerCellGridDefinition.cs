// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces.Custom
{
    using System.Collections.Generic;

    public interface ISerCellGridDefinition
    {
        List<ISerCellDefinition> Cells { get; set; }

        string ID { get; }

        string Name { get; }

        /// <summary>Whether the current user may use this layout.</summary>
        bool IsAccessable { get; }
    }
}
