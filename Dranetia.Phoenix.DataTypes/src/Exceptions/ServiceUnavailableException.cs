using System;

namespace Dranetia.Phoenix.DataTypes.Exceptions
{
    /// <summary>The server could not take the request because it is not available now.</summary>
    public class ServiceUnavailableException : Exception
    {
        public ServiceUnavailableException()
        {
        }

        public ServiceUnavailableException(string message) : base(message)
        {
        }

        public ServiceUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
