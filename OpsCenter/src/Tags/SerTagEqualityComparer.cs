/*
 * Two tags are equal when their names match and both have an owner or neither does; the owners
 * themselves are not compared, and a null tag equals nothing.
 */
namespace Dranetia.Phoenix.UI.Tags
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    internal class SerTagEqualityComparer : IEqualityComparer<ISerTag>
    {
        public bool Equals(ISerTag x, ISerTag y)
        {
            if (x == null || y == null)
            {
                return false;
            }
            return x.Name.Equals(y.Name) && ((x.Owner == null && y.Owner == null) || (x.Owner != null && y.Owner != null));
        }

        public int GetHashCode(ISerTag serTag)
        {
            if (serTag.Name == null)
            {
                return base.GetHashCode();
            }
            // Hashing by name alone gives equal tags the same hash code.
            return serTag.Name.GetHashCode();
        }
    }
}
