using System;
using System.Windows.Markup;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Base of the product's value converters: a converter can be written inline in XAML
    /// (<c>Converter={local:MyConverter}</c>) without a resource.
    /// </summary>
    public abstract class ConverterBase : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
