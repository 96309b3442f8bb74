namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Base of the product's value converters (see <see cref="ConverterBase"/>).
    /// </summary>
    public abstract class DranetiaBaseValueConverter : ConverterBase
    {
    }
}
