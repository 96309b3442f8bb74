using System;

namespace Dranetia.Phoenix.Common.Diagnostics
{
    /// <summary>Argument checks at the top of constructors and methods.</summary>
    public static class Verify
    {
        public static void NotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void IsNotNull(object value, string name) => NotNull(value, name);
    }
}
