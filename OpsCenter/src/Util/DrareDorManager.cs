/*
 * Launches the external VxToolbox program, or brings it forward, and passes it the selected
 * device. The constructor starts a named pipe server and reads the executable path from the
 * local-machine registry. When a pipe client is connected, selections go out as pipe messages and
 * the running window is raised; otherwise the executable is started with the selection as quoted
 * command-line arguments. Dispose unregisters the handler and stops the pipe server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows;
using System.Security;
using Dranetia.Phoenix.Common.NamedPipes;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Util
{
    public class DrareDorManager : IDrareDorManager, IDisposable
    {
        private readonly IRegistryUtils _registryUtils;
        private readonly INamedPipesServerManager _namedPipesServerManager;
        private readonly FileInfo _drareDorExe;

        //Registry key is within the Hive
        private const RegistryHive SERVICE_HIVE = RegistryHive.LocalMachine;

        //Sub-key is the path under the key
        private const string SUB_KEY = "SOFTWARE\\Dranetia\\VxToolbox"; //Hardcoded. For VxToolbox.exe
        private const string FULL_PATH_KEY = "ExeFullPath";
        private const string DRAREDOR_PROCESS_NAME = "VxToolbox";

        public bool IsConnected { get { return _namedPipesServerManager.IsConnected; } }
        public bool AppExists { get { return _drareDorExe?.Exists ?? false; } }

        public DrareDorManager(IRegistryUtils registryUtils)
        {
            _registryUtils = registryUtils;
            _namedPipesServerManager = new NamedPipesServerManager();
            // The pipe server starts before the registry lookup, so IsConnected and message
            // sending work even when no executable path is found.
            _namedPipesServerManager.Start("OpsCenterDrareDorPipe");
            _namedPipesServerManager.RegisterForMessages<GenericMessage>(this, NamesPipesMessageReceived);

            string fileName = null;

            // GetRegistryValue handles access, security and null reference errors itself; an
            // InvalidOperationException from the registry utilities still reaches this catch and
            // only leaves fileName null.
            try
            {
                fileName = GetRegistryValue(FULL_PATH_KEY);
            }
            catch (InvalidOperationException ex)
            {
                Log.DebugFormat2("Could not get registry value for {0}. This is not necessarily a problem.", FULL_PATH_KEY, ex);
            }

            // With no registry path, _drareDorExe stays null and AppExists is false, so
            // launches only log a warning.
            if (String.IsNullOrEmpty(fileName))
            {
                Log.Warn("Dranetia Tools executable file path not found.");
                return;
            }

            _drareDorExe = new FileInfo(fileName);
            if (!AppExists)
            {
                Log.Warn(String.Format("Dranetia Tools executable not found: ${0}", _drareDorExe.FullName));
            }
        }

        public async Task Open(ISerDataSource serDataSource)
        {
            try
            {
                // A null device still produces a message, carrying only the data source ID,
                // because the device fields use null-conditional access.
                var device = await serDataSource.GetDevice();
                var msg = new SelectDeviceMessage()
                {
                    DataSourceID = serDataSource.ID,
                    DeviceID = device?.Id,
                    IPAddress = device?.Ip,
                    SerialNumber = device?.Serial
                };
                await OpenVxToolBox(msg);
            }
            catch (Exception ex)
            {
                Log.WarnException("Error launching VxToolbox", ex);
            }
        }

        public async Task Open()
        {
            try
            {
                await OpenVxToolBox(null);
            }
            catch (Exception ex)
            {
                Log.WarnException("Error launching VxToolbox", ex);
            }
        }

        private async Task OpenVxToolBox(SelectDeviceMessage msg)
        {
            // With a pipe client connected, the selection is sent as a message and no new process
            // is started; only the first process found by name is raised.
            if (_namedPipesServerManager.IsConnected)
            {
                if (msg != null)
                {
                    await SendMessage(msg);
                }

                var processes = Process.GetProcessesByName(DRAREDOR_PROCESS_NAME);

                if (processes.Length > 0)
                {
                    var toolsProcess = processes[0];
                    var handle = toolsProcess.MainWindowHandle;
                    var placement = Win32.GetWindowPlacement(handle);

                    // A minimized window is restored; otherwise SetWindowPos with IntPtr.Zero as
                    // the insert-after handle and the NOSIZE and NOMOVE flags puts it at the top
                    // of the Z order without changing its size or position.
                    if (placement != null && placement.showCmd == ShowWindowOptions.SW_SHOWMINIMIZED)
                    {
                        Win32.ShowWindow(handle, ShowWindowOptions.SW_RESTORE);
                    }
                    else
                    {
                        Win32.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOMOVE);
                    }
                }
            }
            else
            {
                if (msg != null)
                {
                    // Each present field becomes one quoted --Name=value argument and missing ones
                    // become empty strings; for example, only DataSourceID 7 gives
                    // "--DataSourceID=7" once Trim removes the trailing spaces.
                    var dataSourceID = msg.DataSourceID.HasValue() ? QuoteArgument(String.Format("--DataSourceID={0}", msg.DataSourceID)) : "";
                    var deviceID = msg.DeviceID.HasValue() ? QuoteArgument(String.Format("--DeviceID={0}", msg.DeviceID)) : "";
                    var ipAddr = msg.IPAddress.HasValue() ? QuoteArgument(String.Format("--IPAddress={0}", msg.IPAddress)) : "";
                    var serNumber = msg.SerialNumber.HasValue() ? QuoteArgument(String.Format("--SerialNumber={0}", msg.SerialNumber)) : "";

                    LaunchApplication(String.Format("{0} {1} {2} {3}", dataSourceID, deviceID, ipAddr, serNumber).Trim());
                }
                else
                {
                    LaunchApplication(null);
                }
            }
        }

        /// <summary>
        /// Quotes one argument for the Windows command-line parser: backslashes before a double
        /// quote are doubled and the quote is escaped, and trailing backslashes are doubled so they
        /// cannot escape the closing quote. For example, C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            var escaped = Regex.Replace(argument, @"(\\*)""", @"$1$1\""");
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        private bool LaunchApplication(string arguments)
        {
            // Refresh updates the cached FileInfo, so AppExists reflects the file as it is now
            // rather than as it was at construction.
            _drareDorExe?.Refresh();

            if (AppExists)
            {
                var process = Process.Start(new ProcessStartInfo()
                {
                    Arguments = arguments,
                    FileName = _drareDorExe.FullName,
                    WorkingDirectory = _drareDorExe.Directory.FullName
                });
                Win32.SetWindowPos(process.MainWindowHandle, IntPtr.Zero, 0, 0, 0, 0, SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOMOVE);
                return true;
            }
            else
            {
                Log.Warn(String.Format("VxToolbox executable not found: ${0}", _drareDorExe?.FullName));
                return false;
            }

        }

        /// <summary>
        /// Sends only while a client is connected and passes 5000 as the send's timeout argument;
        /// when no client is connected the message is dropped without any log.
        /// </summary>
        private async Task SendMessage(NamedPipesMessage msg)
        {
            if (IsConnected)
            {
                await _namedPipesServerManager.SendMessage(msg, 5000);
            }
        }

        void NamesPipesMessageReceived(GenericMessage msg)
        {
        }

        /// <summary>
        /// Reads the ExeFullPath value under SUB_KEY in HKEY_LOCAL_MACHINE. Access, security and
        /// null reference errors are logged at debug level and yield null, while any other
        /// exception propagates to the caller.
        /// </summary>
        private string GetRegistryValue(string valueName)
        {
            try
            {
                return _registryUtils.GetValue(SERVICE_HIVE, SUB_KEY, valueName);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.DebugException(ex);
            }
            catch (SecurityException ex)
            {
                Log.DebugException(ex);
            }
            catch (NullReferenceException ex)
            {
                Log.DebugException(ex);
            }
            return null;
        }

        public void Dispose()
        {
            _namedPipesServerManager.UnregisterForMessages(this);
            _namedPipesServerManager.Stop();
        }
    }
}
