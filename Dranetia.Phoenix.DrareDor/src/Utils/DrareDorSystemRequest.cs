/*
 * Pairs a system id with an optional command, and Execute runs that command with a null parameter.
 */
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    public class DrareDorSystemRequest
    {
        private readonly ICommand _command;

        public DrareDorSystemRequest(string systemId, ICommand command = null)
        {
            SystemId = systemId;
            _command = command;
        }

        public string SystemId { get; set; }

        /// <summary>
        /// Returns false and does nothing when no command was given; true only means the command
        /// was invoked.
        /// </summary>
        public bool Execute()
        {
            _command?.Execute(null);
            return _command != null;
        }
    }
}
