/*
 * Keeps a pending request to open a specific device. The request is filled from command-line
 * options at startup or from select-device messages received over a named pipe. The constructor
 * starts a pipe client on a fixed pipe name, subscribes to SelectDeviceMessage, then parses the
 * process arguments. Each received message replaces the request. If a user is logged in, the
 * message goes to registered handlers through the dispatcher and the request is then cleared;
 * otherwise it stays pending. SendMessage sends through the same pipe client, and
 * TestMessageReceived feeds a message into the receive path.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.NamedPipes;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public class OCCManager : NamedPipesManagerBase, IOCCManager
    {
        private readonly INamedPipesClientManager _namesPipesClientManager;
        private readonly Lazy<IUserLoginService> _userLoginServiceProvider;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Null when the arguments did not parse, and again after a message has been handed to the
        /// handlers.
        /// </summary>
        public OpenDeviceRequest OpenDeviceRequest { get; set; }

        public OCCManager(Lazy<IUserLoginService> userLoginServiceProvider, IDispatcher dispatcher)
        {
            _userLoginServiceProvider = userLoginServiceProvider;
            _dispatcher = dispatcher;

            _namesPipesClientManager = new NamedPipesClientManager();
            _namesPipesClientManager.Start("OpsCenterDrareDorPipe");
            _namesPipesClientManager.RegisterForMessages<SelectDeviceMessage>(this, OnSelectDeviceMessageReceived);

            OccCommandLineOptions commandLineOptions = new OccCommandLineOptions();
            // When parsing succeeds a request is always created, even if no device option was
            // given, so its fields may all be null.
            // The first argument is the program's own path, which has no option.
            if (CommandLine.Parser.Default.ParseArguments<OccCommandLineOptions>(Environment.GetCommandLineArgs().Skip(1)) is CommandLine.Parsed<OccCommandLineOptions> parsed)
            {
                commandLineOptions = parsed.Value;
                OpenDeviceRequest = new OpenDeviceRequest
                {
                    DataSourceID = commandLineOptions.DataSourceID,
                    DeviceID = commandLineOptions.DeviceID,
                    IPAddress = commandLineOptions.IPAddress,
                    SerialNumber = commandLineOptions.SerialNumber
                };
            }
        }

        private void OnSelectDeviceMessageReceived(SelectDeviceMessage msg)
        {
            OpenDeviceRequest = new OpenDeviceRequest
            {
                DataSourceID = msg.DataSourceID,
                DeviceID = msg.DeviceID,
                IPAddress = msg.IPAddress,
                SerialNumber = msg.SerialNumber,
            };

            // Lazy.Value creates the login service on the first message, not when this manager is
            // built.
            if (_userLoginServiceProvider.Value.IsUserLoggedIn)
            {
                try
                {
                    _dispatcher.Invoke(() =>
                    {
                        NotifyOfMessage(msg);
                    });
                }
                finally
                {
                    // Runs once the UI thread has handled the message (the handlers read the request), so a
                    // pending request is cleared only after it was used.
                    OpenDeviceRequest = null;
                }
            }
        }

        public Task<bool> SendMessage<TMessage>(TMessage msg, int timeoutInMilliseconds = 5000) where TMessage : NamedPipesMessage
        {
            return _namesPipesClientManager.SendMessage<TMessage>(msg, timeoutInMilliseconds);
        }

        /// <summary>
        /// Any message that is not a SelectDeviceMessage is ignored.
        /// </summary>
        public void TestMessageReceived(NamedPipesMessage msg)
        {
            var selectDeviceMessage = msg as SelectDeviceMessage;
            if (selectDeviceMessage != null)
            {
                OnSelectDeviceMessageReceived(selectDeviceMessage);
            }
        }
    }
}
