using System;

namespace Dranetia.Phoenix.DataTypes.Exceptions
{
    /// <summary>The server refused a request because what was sent is too large.</summary>
    public class EntityTooLargeException : Exception
    {
        public EntityTooLargeException()
        {
        }

        public EntityTooLargeException(string message) : base(message)
        {
        }
    }
}
