/*
 * Detects a locally running server service on first start and registers it as a site using fixed
 * loopback defaults. Configure acts only while the app environment is not yet marked configured
 * and the service reports running within 500 ms. It builds a site model, asks the Serenity client
 * for version data to fill the site Id, then passes the model to AddVxSite. AddVxSite probes the
 * site and either adds it directly or, on bad credentials, clears the password and opens the
 * add-site window for the user. A non-null name means success, after which the configured flag is
 * saved so later runs skip the check, and a dialog reports the outcome either way.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Exceptions;

namespace Dranetia.Phoenix.DrareDor.MainWindow
{
    public class LocalVxProServer
    {
        private const string SERVER_SERVICE_NAME = "VideoXpert Pro Server";
        private const string LOCAL_SERVER_IPADDRESS = "127.0.0.1";
        private const int    LOCAL_SERVER_PORT      = 443;
        private const string LOCAL_SERVER_USERNAME  = "admin";
        private const string LOCAL_SERVER_PASSWORD  = "admin";
        private const bool   LOCAL_USE_SSL          = true;

        private readonly IGlobalWindowManager      _windowMgr;
        private readonly IServiceManager _serviceManager;
        private readonly ISerenityClientService     _serClient;
        private readonly IClientService _clientService;
        private readonly IAppEnvironment _appEnvironment;

        public LocalVxProServer(IGlobalWindowManager windowMgr, IServiceManager serviceManager, IClientService clientService, ISerenityClientService serClient, IAppEnvironment appEnvironment)
        {
            _windowMgr             = windowMgr;
            _serviceManager        = serviceManager;
            _serClient               = serClient;
            _clientService = clientService;
            _appEnvironment = appEnvironment;
        }

        /// <summary>
        /// Returns true only when AddVxSite hands back a name. Any exception is logged and yields
        /// false without a dialog. A null name shows the failure dialog, including when the user
        /// cancelled the credentials window.
        /// </summary>
        public async Task<bool> Configure()
        {
            string serverName = null;
            bool isVxServerConfigured = false;

            try
            {
                // verify that VxPro Server is installed on the machine
                if (!_appEnvironment.IsConfigured &&
                    _serviceManager.CheckIsRunning(SERVER_SERVICE_NAME, TimeSpan.FromMilliseconds(500)))
                {
                    // Loopback address, port 443 over SSL, with fixed default credentials.
                    var VxServerSiteInfo = new DrareDorSiteModel
                    {
                        Address = LOCAL_SERVER_IPADDRESS,
                        Port = LOCAL_SERVER_PORT,
                        Username = LOCAL_SERVER_USERNAME,
                        Password = LOCAL_SERVER_PASSWORD,
                        UseSsl = LOCAL_USE_SSL
                    };

                    // A null version leaves Id unset, but the site is still added.
                    var version = await _serClient.GetSerVersions(VxServerSiteInfo);
                    if (version != null)
                    {
                        VxServerSiteInfo.Id = version.SystemId;
                    }

                    // Null means the site was not added or the user did not complete the
                    // credentials window.
                    serverName = await AddVxSite(VxServerSiteInfo);

                    if (serverName != null)
                    {
                        _appEnvironment.IsConfigured = true;
                        _appEnvironment.Save();

                        isVxServerConfigured = true;
                        _windowMgr.ShowConfirmationDialog(new Common.Dialogs.ConfirmationDialogViewModel(
                            Dranetia.Phoenix.Common.Resources.PhoenixStrings.AutoConfigureVxSystemTitle,
                            string.Format(Dranetia.Phoenix.Common.Resources.PhoenixStrings.AutoConfiguredVxSystemMessage,
                            serverName), new DialogButtonDefault(Common.Resources.PhoenixStrings.OkButton, null)));

                        Log.DebugFormat("Successfully added the VxPro Server {0} to VxToolbox", serverName);
                    }
                    else
                    {
                        _windowMgr.ShowConfirmationDialog(new Common.Dialogs.ConfirmationDialogViewModel(
                            Dranetia.Phoenix.Common.Resources.PhoenixStrings.AutoConfigureVxSystemTitle,
                            string.Format(Dranetia.Phoenix.Common.Resources.PhoenixStrings.AutoConfigureVxSystemFailMessage),
                            new DialogButtonDefault(Common.Resources.PhoenixStrings.OkButton, null)));

                        Log.Debug("VxPro Server is already installed on this computer and unable to be added to VxToolbox");
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Error("Failed to add local VxPro server to Toolbox", ex);
            }

            return isVxServerConfigured;
        }

        private async Task<string> AddVxSite(DrareDorSiteModel siteInfo)
        {
            string name = null;
            // This placeholder is replaced by the probe result before it is read.
            SiteResponseModel res = new SiteResponseModel();

            try
            {
                res = await _serClient.ProbeSite(siteInfo);
                // A secure-connection-required error is treated like Ready, because the site is
                // reachable and only needs SSL.
                if (res.Status == SiteStatus.Ready || res.SerException?.SerenityError?.Code == SerenityCode.SecureConnectionRequired)
                {
                   
                    try
                    {
                        siteInfo.Name = res.Name ?? siteInfo.Address;
                        var addSiteRes = await _clientService.AddSites(siteInfo);
                        // Any result other than ADDED leaves name null, so Configure reports
                        // failure.
                        if (addSiteRes.Equals(AddSiteResponseType.ADDED))
                        {
                            name = res.Name ?? siteInfo.Address;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Add VX System failed", ex);
                    }
                }
                else if (res.Status == SiteStatus.Error && res.SerException?.SerenityError?.Code == SerenityCode.AuthBadCredentials)
                {
                    // The model reaches the window without the default password.
                    siteInfo.Password = string.Empty;
                    var addSiteRes = _windowMgr.ShowAddNewVxSiteWindow(siteInfo);
                    if (addSiteRes == AddSiteResponseType.ADDED)
                    {
                        // The site is probed again only to read its name; the status of this
                        // second probe is not checked.
                        res = await _serClient.ProbeSite(siteInfo);
                        name = res.Name ?? siteInfo.Address;
                    }
                    else if (addSiteRes == AddSiteResponseType.CANCEL)
                    {
                        // Cancelling still saves the configured flag even though name stays null,
                        // so Configure shows failure now but will not retry on later runs.
                        _appEnvironment.IsConfigured = true;
                        _appEnvironment.Save();
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error("Fail to get VX System details", ex);
            }


            return name;
        }
    }
}
