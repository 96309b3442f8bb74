/*
 * Exception that keeps the type string it was constructed with, exposed through Type.
 */
using System;

namespace Dranetia.Phoenix.DrareDor.Exceptions
{
    public class InvalidTypeException : Exception
    {
        public InvalidTypeException(string type) => Type = type;

        public string Type { get; }
    }
}
