// Stand-in for the video server's client SDK (Dranetia.Serenity): a cell grid (tab layout) and its cells, as the client
// builds the layouts it offers.
namespace Dranetia.Serenity.Resources.Custom
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerCellGridDefinition : ISerCellGridDefinition
    {
        public SerCellGridDefinition(string id, string name)
        {
            ID = id;
            Name = name;
        }

        /// <summary>A grid of rows by columns cells of one place each, filled row by row.</summary>
        public static SerCellGridDefinition CreateGrid(string id, string name, uint rows, uint columns)
        {
            var grid = new SerCellGridDefinition(id, name);
            for (uint index = 0; index < rows * columns; index++)
            {
                grid.Cells.Add(new SerCellDefinition { Index = index, Row = index / columns, Column = index % columns, Width = 1, Height = 1 });
            }

            return grid;
        }

        public List<ISerCellDefinition> Cells { get; set; } = new List<ISerCellDefinition>();

        public string ID { get; }

        public string Name { get; }

        /// <summary>The stand-in server keeps no layout permissions: every layout may be used.</summary>
        public bool IsAccessable { get; set; } = true;
    }
}
