/*
 * Passes the localized Enabled and Disabled strings to the generic boolean converter base as its
 * two string outputs.
 */
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public sealed class BoolToEnabledDisabledConverter : BooleanConverter<string>
    {
        public BoolToEnabledDisabledConverter()
            : base(PhoenixStrings.Enabled, PhoenixStrings.Disabled)
        {
        }
    }
}
