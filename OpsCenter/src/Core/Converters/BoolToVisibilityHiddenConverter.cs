using System.Windows;
using Dranetia.Phoenix.Common.Converters;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// Visible when true, Hidden (still taking its room in the layout) when false.
    /// </summary>
    public sealed class BoolToVisibilityHiddenConverter : BooleanConverter<Visibility>
    {
        public BoolToVisibilityHiddenConverter()
            : base(Visibility.Visible, Visibility.Hidden)
        {
        }
    }
}
