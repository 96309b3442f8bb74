/*
 * Ids for the panoramic (1) and immersive (2) cells; zero names neither.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema
{
    public enum CellID
    {
        PANORAMIC_CELL_ID = 1,
        IMMERSIVE_CELL_ID = 2,
    }
}
