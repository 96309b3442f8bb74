// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;

    /// <summary>A collaborative tab's new state, pushed by the workstation that changed it.</summary>
    public class SerTabUpdate : ISerTabUpdate
    {
        public Guid TabId { get; set; }

        public Guid OriginatorTabInstanceId { get; set; }

        public string OriginatorsName { get; set; }

        public ISerTab Tab { get; set; }

        public ISerCellGridDefinition CellGridDefinition { get; set; }
    }
}
