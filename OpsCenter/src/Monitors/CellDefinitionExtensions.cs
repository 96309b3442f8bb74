using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>A layout's cell definition as the place of a monitor cell.</summary>
    public static class CellDefinitionExtensions
    {
        public static CellLayoutModel ToCellLayoutModel(this ISerCellDefinition cellDefinition)
        {
            return new CellLayoutModel
            {
                Row = (int)cellDefinition.Row,
                Column = (int)cellDefinition.Column,
                Width = (int)cellDefinition.Width,
                Height = (int)cellDefinition.Height
            };
        }
    }
}
