/*
 * Runs as a check step for an installer. OnStartup turns command-line flags into a Data object,
 * opens a Shared.Logger on the given log file and hands off to IsSupLicenseValid. That method
 * decides whether a license check is needed at all and makes sure the named Windows service is
 * running. It then checks the credentials and the license either headlessly in silent mode or
 * through the modal LoginDialog. Each path records its outcome in _errorCode, and App_OnExit
 * copies that field into the process exit code once Shutdown is called.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace SUPCheck
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Flags that -un and -pw treat as the start of the next option rather than as their own
        /// value.
        /// </summary>
        private string[] _keywords = {"-sn", "-ip", "-p", "-idv", "-igv", "-l", "-un", "-pw", "-s"};
        private Data _data;
        /// <summary>
        /// Starts at 0, which equals Success, so a run that never assigns it exits as success.
        /// </summary>
        private int _errorCode;
        private Shared.Logger _logger;
        private const int UserCancelled = 1602;
        private const int Success = 0;
        private const int Error = -1;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            try
            {
                _data = new Data();

                // The mandatory flags are -sn, -ip, -p, -idv, -igv, -l and -s, plus at least one
                // of -i or -u; only their presence is checked here, and their values are checked
                // while parsing below.
                if (!e.Args.Any(s => s.Equals("-sn")) || !e.Args.Any(s => s.Equals("-ip")) || !e.Args.Any(s => s.Equals("-p")) ||
                    !e.Args.Any(s => s.Equals("-idv")) || !e.Args.Any(s => s.Equals("-igv")) || !e.Args.Any(s => s.Equals("-l")) ||
                    !e.Args.Any(s => s.Equals("-s")) || (!e.Args.Any(s => s.Equals("-i")) && !e.Args.Any(s => s.Equals("-u"))))
                {
                    MessageBox.Show("Missing arguments. Please give all the mandatory arguments.\n" +
                                                    "Usage: -sn Service Name -ip IpAddress -p Port -idv Installed Version -igv Installing Version -l LogFileName -s [yes or no]for silent running -i when the exe is called during installation or -u when exe is called during uninstallation\n" +
                                                    "Optional arguments: -un [Username] -pw [Password]", "Software Upgrade Plan Check",
                                                    MessageBoxButton.OK, MessageBoxImage.Hand);

                    _errorCode = Error;
                    Current.Shutdown();
                    return;
                }

                // Each value-taking flag consumes the next argument with ++i, and unknown tokens
                // are skipped. If such a flag is the last argument, indexing past the array
                // throws, and the catch below shows the message and sets Error.
                for (var i = 0; i < e.Args.Length; i++)
                {
                    // Only tokens reached as flags pass through this check; values consumed by ++i
                    // skip it and are checked by IsValid instead.
                    if (string.IsNullOrWhiteSpace(e.Args[i]))
                    {
                        MessageBox.Show("Invalid arguments. Please enter valid arguments.\n" +
                                        "Usage: -sn Service Name -ip IpAddress -p Port -idv Installed Version -igv Installing Version -l LogFileName -s [yes or no]for silent running -i when the exe is called during installation or -u when exe is called during uninstallation\n" +
                                        "Optional arguments: -un [Username] -pw [Password]", "Software Upgrade Plan Check",
                                        MessageBoxButton.OK, MessageBoxImage.Hand);

                        _errorCode = Error;
                        Current.Shutdown();
                        return;
                    }

                    if (e.Args[i].Equals("-sn"))
                    {
                        var value = e.Args[++i];
                        if (IsValid(value)) _data.ServiceName = value;
                        continue;
                    }

                    if (e.Args[i].Equals("-ip"))
                    {
                        var value = e.Args[++i];
                        if (IsValid(value)) _data.IpAddress = value;
                        continue;
                    }

                    if (e.Args[i].Equals("-p"))
                    {
                        var value = e.Args[++i];
                        if (IsValid(value)) _data.Port = value;
                        continue;
                    }

                    if (e.Args[i].Equals("-idv"))
                    {
                        var value = e.Args[++i];
                        if (IsValid(value)) _data.InstalledVersion = value;
                        continue;
                    }

                    if (e.Args[i].Equals("-igv"))
                    {
                        var value = e.Args[++i];
                        if (IsValid(value)) _data.InstallingVersion = value;
                        continue;
                    }

                    if (e.Args[i].Equals("-l"))
                    {
                        var value = e.Args[++i];
                        // A relative log path is resolved against the current working directory.
                        if (IsValid(value)) _data.LogFileName = System.IO.Path.GetFullPath(value);
                        continue;
                    }

                    if (e.Args[i].Equals("-s"))
                    {
                        var value = e.Args[++i];
                        // Silent is true only for the exact, case-sensitive text yes; anything
                        // else, such as Yes or no, leaves it false.
                        if (IsValid(value)) _data.Silent = value.Equals("yes");
                        continue;
                    }

                    // -i and -u clear each other, so when both appear the later one wins.
                    if (e.Args[i].Equals("-i"))
                    {
                        _data.Install = true;
                        _data.Uninstall = false;

                        continue;
                    }

                    if (e.Args[i].Equals("-u"))
                    {
                        _data.Install = false;
                        _data.Uninstall = true;

                        continue;
                    }

                    if (e.Args[i].Equals("-un"))
                    {
                        var value = e.Args[++i];
                        // If the token after -un is another known flag, the username counts as
                        // omitted: i-- steps back so that the loop's i++ lands on that flag and
                        // parses it next.
                        if (_keywords.Any(k => k.Equals(value)))
                        {
                            i--;
                            continue;
                        }

                        _data.Username = value;
                        continue;
                    }

                    if (e.Args[i].Equals("-pw"))
                    {
                        var value = e.Args[++i];
                        // Same look-ahead as for -un: a following flag is left for the next
                        // iteration, and Password stays unset.
                        if (_keywords.Any(k => k.Equals(value)))
                        {
                            i--;
                            continue;
                        }

                        _data.Password = value;
                        continue;
                    }
                }

                // The logger exists only after parsing, so argument errors are reported by message
                // box and not logged.
                _logger = new Shared.Logger(_data.LogFileName);

                _logger.Log("Running Software Upgrade Plan check application.");

                // IsSupLicenseValid is async void and not awaited; OnStartup regains control at
                // that method's first await or at its end, and the app stays alive until its
                // finally calls Shutdown.
                IsSupLicenseValid();
            }
            catch (Exception exception)
            {
                MessageBox.Show($"Error: {exception.Message}");

                _errorCode = Error;
                Current.Shutdown();
            }
        }

        /// <summary>
        /// For a blank value this shows the usage box, sets Error and requests Shutdown, then
        /// returns false so the caller leaves that Data property unset; the parsing loop itself
        /// keeps going.
        /// </summary>
        bool IsValid(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                MessageBox.Show("Invalid arguments. Please enter valid arguments.\n" +
                                "Usage: -sn Service Name -ip IpAddress -p Port -idv Installed Version -igv Installing Version -l LogFileName -s [yes or no]for silent running -i when the exe is called during installation or -u when exe is called during uninstallation\n" +
                                "Optional arguments: -un [Username] -pw [Password]", "Software Upgrade Plan Check",
                                MessageBoxButton.OK, MessageBoxImage.Hand);

                _errorCode = Error;
                Current.Shutdown();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The checks run in a fixed order: uninstall skip, version gate, service installed,
        /// service running, then silent or UI login. Each early return sets its code before the
        /// finally disposes the logger and shuts the app down.
        /// </summary>
        async void IsSupLicenseValid()
        {
            try
            {
                // Because -i and -u exclude each other, this is true exactly when -u was the later
                // of the two; uninstall and rollback always pass.
                if (!_data.Install && _data.Uninstall)
                {
                    _logger.Log(
                        "Application is called during uninstallation or rollback process. Skipping all checks.");
                    _errorCode = Success;

                    return;
                }

                // Per VersionCheck, a check is needed only when the major version rises, or the
                // minor version rises within the same major. For example, 5.2 to 6.0 or 5.2 to 5.3
                // needs it, while 5.2.1 to 5.2.9 or a blank version does not.
                if (!VersionCheck.DoesVersionsRequireSupCheck(_data.InstalledVersion, _data.InstallingVersion))
                {
                    _logger.Log("Minor upgrade does not require license check");
                    _errorCode = Success;
                    
                    return;
                }

                WindowsServiceManager winService =
                    new WindowsServiceManager(_data.ServiceName, _logger);

                // A machine without the service passes without any check.
                if (!winService.IsServiceInstalled)
                {
                    _logger.Log($"{_data.ServiceName} service is not installed.");
                    _errorCode = Success;

                    return;
                }

                if (!winService.CheckIsRunning(TimeSpan.FromSeconds(10)))
                {
                    _logger.Log($"{_data.ServiceName} service is not running. Trying to start it.");

                    // Restart gets 60 seconds overall, with a 10-second pause between stop and
                    // start. Its bool result is ignored because the status is read again right
                    // after.
                    winService.Restart(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(10));
                }

                if (!winService.CheckIsRunning(TimeSpan.FromSeconds(10)))
                {
                    _logger.Log($"{_data.ServiceName} service still not running after restart. Skipping all checks.");
                    // A service that cannot be brought up also ends in Success, so the license
                    // check is skipped.
                    _errorCode = Success;

                    return;
                }

                //Checks if the installation is carried out in silent mode or not
                if (_data.Silent)
                {
                    _logger.Log("Silent installation detected.");

                    // Silent mode cannot prompt, so both -un and -pw values must be present;
                    // otherwise the run ends with Error before any server call.
                    if (string.IsNullOrWhiteSpace(_data.Username) || string.IsNullOrWhiteSpace(_data.Password))
                    {
                        _logger.Log("Username and/or Password is empty. Please provide a valid username and password as process arguments when running in silent mode.");
                        _errorCode = Error;
                        
                        return;
                    }

                    bool result = await CheckSupInSilentMode();

                    _errorCode = result ? Success : Error;
                    return;
                }

                //We want the dialog to be displayed.
                _logger.Log("Going to display login screen since the installer is running in full ui mode.");

                LoginDialogViewModel vm = new LoginDialogViewModel(_data, _logger);

                // The dialog is shown modally on the dispatcher thread. Invoke returns only after
                // the window closes, and by then the view model has set its flags.
                Dispatcher.Invoke(() =>
                {
                    LoginDialog loginDialog = new LoginDialog(vm, _logger);
                    loginDialog.ShowDialog();
                });

                if (vm.Cancelled || !vm.Authenticated || !vm.ValidSupFound)
                {
                    _logger.Log(
                        "The login form was either cancelled or user credentials was wrong or user didn't had admin privileges or valid sup license not found.");
                    // Cancellation takes precedence and yields UserCancelled. A failed login, a
                    // missing license, or a window closed any other way leaves the flags false and
                    // yields Error.
                    _errorCode = vm.Cancelled ? UserCancelled : Error;
                    return;
                }

                _logger.Log("User authenticated and valid sup found.");
            }
            finally
            {
                // Runs on every path, including the early returns, so the exit code is whatever
                // _errorCode holds at this point.
                _logger?.Dispose();
                Current.Shutdown();
            }
        }

        /// <summary>
        /// Authenticates first and checks the license only with accepted credentials. Invalid
        /// credentials and a missing or expired license both return false, each with its own logged
        /// text from resources.
        /// </summary>
        async Task<bool> CheckSupInSilentMode()
        {
            SerenityApiClient.Calls calls = new SerenityApiClient.Calls(_logger);

            var authenticated =
                await calls.Authenticate(_data.Username, _data.Password, _data.IpAddress, _data.Port);

            if (authenticated)
            {
                if (!VersionCheck.DoesVersionsRequireSupCheck(_data.InstalledVersion, _data.InstallingVersion))
                {
                    _logger.Log("SUP license check is not required as per the version that was installed.");
                    return true;
                }

                var supFound = await calls.CheckSUP(_data.Username, _data.Password, _data.IpAddress, _data.Port);

                if (supFound)
                {
                    _logger.Log("Valid sup license found.");
                    return true;
                }

                _logger.Log(SUPCheck.Properties.Resources.strSupLicenseExpiredText);
                return false;
            }

            _logger.Log(SUPCheck.Properties.Resources.strInvalidCredentials);
            return false;
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            // Publishes _errorCode as the process exit code, for example -1 after a usage error or
            // 0 when the service is not installed.
            e.ApplicationExitCode = _errorCode;
        }
    }
}
