/*
 * Maps booleans to the integers 1 and 0 through the shared generic boolean converter base.
 */
using Dranetia.Phoenix.Common.Converters;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public sealed class BoolToIntConverter : BooleanConverter<int>
	{
		public BoolToIntConverter() : base(1, 0)
		{
		}
	}
}
