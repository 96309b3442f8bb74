/*
 * Builds a new system connection from the dialog's entered fields. Unless a connection with the
 * same server address already exists, it appends the new one to the login manager's site list,
 * saves the configuration and closes the window. Only the save step is overridden here; the fields
 * it reads and the save and close calls come from the inherited configure-window base.
 */
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Interfaces.Transport;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    public class AddSystemConnectionViewModel : ConfigureSystemConnectionWindowViewModel
    {
        public AddSystemConnectionViewModel(IGlobalWindowManager globalWindowManager,
                                     ILoginManager loginManager,
                                     ISerClientFactory serClientFactory,
                                     bool useMultipleSystems,
                                     ISchedulerFactory schedulerFactory) :
            base(globalWindowManager, loginManager, serClientFactory, useMultipleSystems, schedulerFactory)
        {
        }

        /// <summary>
        /// passwordProvider supplies the password box text. windowCloseable may be null, in which
        /// case the site is still added and saved but nothing is closed.
        /// </summary>
        protected override void SaveSystem(Common.Components.IHaveMaskedText passwordProvider, ICloseable windowCloseable)
        {
            var siteModel = new SystemConfigurationModel();

            siteModel.ServerAddress = ServerAddress;
            siteModel.ServerPort = ServerPort;
            siteModel.Notes = Notes;
            siteModel.ServerConnectionBandwidth = ServerConnectionBandwidth;
            siteModel.UserName = UserName;
            // An untouched box keeps the password that a test saved.
            siteModel.UserPassword = passwordProvider.IsPasswordChanged ? passwordProvider.MaskedText : UserPassword;
            siteModel.ServerUseSSL = ServerUseSSL;
            siteModel.DesiredProtocol = DesiredProtocol;
            // A blank name falls back to the address, so a system saved without a name is listed
            // under its server address.
            siteModel.ServerAlias = string.IsNullOrEmpty(SystemName) ? ServerAddress : SystemName;
            siteModel.WarnOnInsecureCertificate = WarnOnInsecureCertificate;

            // Duplicates are matched on ServerAddress with string.Equals, which is ordinal and
            // case-sensitive. On a match, only an acknowledge dialog appears: nothing is added and
            // the window stays open for editing.
            if (LoginManager.ConfigurationModel.Sites.Any(s => s.ServerAddress.Equals(siteModel.ServerAddress)))
            {
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.SystemExistsErrorText,
                        PhoenixStrings.SystemExistsErrorText,
                        new DialogButtonModel(PhoenixStrings.OkButton, new RelayCommand(() => { }))));
            }
            else
            {                
                // The site is added before SaveCurrentConfiguration runs, so that call sees the
                // new entry in Sites.
                LoginManager.ConfigurationModel.Sites.Add(siteModel);

                DialogResult = SaveCurrentConfiguration();

                if (windowCloseable != null)
                {
                    windowCloseable.Close();
                }
            }
        }
    }
}
