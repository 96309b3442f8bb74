/*
 * Exception with no message or data of its own; its type alone tells catch blocks what failed.
 */
using System;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public class NotAuthenticatedException : Exception
    {
        public NotAuthenticatedException()
        {
        }
    }
}
