using System;

namespace Dranetia.Phoenix.UI.Util
{
    public static class ObjectTypeExtensions
    {
        /// <summary>Runs the action on the object when it is a <typeparamref name="T"/>.</summary>
        public static void IfType<T>(this object value, Action<T> action)
        {
            if (value is T typed)
            {
                action(typed);
            }
        }
    }
}
