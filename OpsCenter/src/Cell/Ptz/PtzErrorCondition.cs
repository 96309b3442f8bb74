using System;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// What a PTZ component does with an exception of one type from a camera command: the action
    /// to run, and whether the exception is then thrown on.
    /// </summary>
    public class PtzErrorCondition
    {
        private readonly Type _exceptionType;

        private PtzErrorCondition(Type exceptionType, Action<Exception, bool> action, bool rethrow)
        {
            _exceptionType = exceptionType;
            ActionToTakeUponMatchingException = action;
            Rethrow = rethrow;
        }

        public static PtzErrorCondition Create<TException>(Action<Exception, bool> action, bool rethrow) where TException : Exception
        {
            return new PtzErrorCondition(typeof(TException), action, rethrow);
        }

        /// <summary>The action run for a matching exception.</summary>
        public Action<Exception, bool> ActionToTakeUponMatchingException { get; }

        /// <summary>Whether a matching exception is thrown on after the action.</summary>
        public bool Rethrow { get; }

        /// <summary>Whether the exception is of this condition's type (or derives from it).</summary>
        public bool DoesMatch(Exception exception)
        {
            return exception != null && _exceptionType.IsInstanceOfType(exception);
        }
    }
}
