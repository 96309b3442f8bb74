namespace Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema
{
    public sealed partial class Coordinates
    {
        /// <summary>The coordinates as the logs show them.</summary>
        public string ToFriendlyString() => $"x={X} y={Y} z={Z} subCell={SubCellID}";
    }
}
