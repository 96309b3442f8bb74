namespace Interfaces.Models
{
    /// <summary>
    /// Where a map first opens: centre X/Y in the spatial reference WKID, at Scale.
    /// </summary>
    public interface IInitialMapViewpointModel
    {
        double X { get; set; }

        double Y { get; set; }

        double Scale { get; set; }

        int WKID { get; set; }
    }
}
