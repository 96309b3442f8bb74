namespace Interfaces.Models
{
    /// <summary>
    /// A layer model whose features are cameras.
    /// </summary>
    public interface ICameraLayerModel : ILayerModel
    {
    }
}
