/*
 * Code-behind for a login panel that checks a username and password against the server before
 * hiding itself. The plugin host and logger are resolved from the ViewModelLocator container in
 * the constructor, so that container must be configured before the control is created.
 * OkButton_Click takes the address, port and SSL flag from NetworkSettings and hands them to
 * AttemptLogin with the typed credentials. AttemptLogin signals success only by setting _loggedIn,
 * which the click handler reads after the await to decide whether to hide the panel. Failures are
 * traced and reported in a message box.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Practices.Unity;

using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources.Transport;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Serenity.Transport;
using Dranetia.Phoenix.EventViewer.ViewModels;
using Dranetia.Phoenix.EventViewer.Services.PluginHost;

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    internal partial class LoginDialog : UserControl
    {
        private PluginLogger.PluginLog _logger = null;
        private IPluginHost _pluginHost = null;
        /// <summary>
        /// Guards against a second OK click starting another login while the first is still
        /// awaiting the server.
        /// </summary>
        private bool _loggingIn = false;
        /// <summary>
        /// Set only by AttemptLogin and never cleared, so once a login succeeds, later OK clicks
        /// hide the panel.
        /// </summary>
        private bool _loggedIn = false;

        public LoginDialog()
        {
            InitializeComponent();
            _pluginHost = ViewModelLocator.Container.Resolve<IPluginHost>();
            _logger = ViewModelLocator.Container.Resolve<PluginLogger.PluginLog>();
        }

        public void Show()
        {
            LoginBox.Visibility = Visibility.Visible;
        }

        private void Hide()
        {
            LoginBox.Visibility = Visibility.Hidden;
        }

        private async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // A click that arrives while a login is pending is dropped, not queued.
            if (_loggingIn)
                return;

            try
            {
                this.Cursor = Cursors.Wait;
                _loggingIn = true;

                var networkSettings = new NetworkSettings();
                await AttemptLogin(networkSettings.CoreAddress, usernameTextBox.Text, passwordTextBox.Password, networkSettings.CorePort, networkSettings.CoreUseSSL);
            }
            catch (Exception ex)
            {
                // Anything thrown past AttemptLogin's own handlers is only traced, and the code
                // below still runs.
                _logger.TraceInformation(ex.Message);
            }

            if (_loggedIn)
            {
                Hide();
            }

            // Reset after both success and failure so the user can try again.
            _loggingIn = false;
            this.Cursor = null;

        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Helper function to actually run the login.
        /// </summary>
        private async Task AttemptLogin(string address, string username, string password, int port, bool useSSL)
        {
            Exception exception = null;

            try
            {
                NetworkSettings config = new NetworkSettings();
                IHttpClientFactory factory = new HttpClientFactory();

                // Serenity serializer
                ISerenitySerializer serializer = new SerenitySerializer();

                // Create the ISerenityClient
                ISerClientFactory clientFactory = new SerClientFactory(factory, serializer);

                // login
                ISerenityClient client = null;
                try
                {
                    // A creation failure is recorded instead of rethrown, which leaves client null
                    // so the system query below is skipped.
                    client = await clientFactory.CreateClientAsync(address, username, password, port, useSSL, "", null, true);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                if (client != null)
                {
                    try
                    {
                        // Best way to test client is to use the SystemService's Get() function
                        var system = await client.GetSystemAsync(false);
                        // The login counts as valid only when the system query returns a result; a
                        // null result with no exception sets neither the flag nor an error.
                        if (system != null)
                        {
                            string uri = string.Empty;

                            if (useSSL)
                            {
                                uri = string.Format("https://{0}:{1}", address, port);    // NOSONAR
                            }
                            else
                            {
                                uri = string.Format("http://{0}:{1}", address, port);
                            }

                            _logger.TraceInformation("Login successful.");
                            _loggedIn = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            // Errors from client creation, the system query or setup all end up here, and the
            // message box is run through the application dispatcher.
            if (exception != null)
            {
                _logger.TraceError("Error Logging In: " + exception.Message);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show("Unable to validate username and password.", "Error");
                    // Focus returns to the password box so the user can retype it straight away.
                    passwordTextBox.Focus();
                }));
            }

        }
    }
}
