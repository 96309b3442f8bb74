using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Transport;
using System.Linq;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    public class EditSystemConnectionViewModel : ConfigureSystemConnectionWindowViewModel
    {
        private readonly SystemConfigurationModel _systemConfigurationModelToEdit;

        public EditSystemConnectionViewModel(IGlobalWindowManager globalWindowManager, ILoginManager loginManager,
            ISerClientFactory serClientFactory, SystemConfigurationModel systemConfigurationModelToEdit,
            bool useMultipleSystems, ISchedulerFactory schedulerFactory)
            : base(globalWindowManager, loginManager, serClientFactory, useMultipleSystems, schedulerFactory)
        {
            _systemConfigurationModelToEdit = systemConfigurationModelToEdit;

            //Copy our previous configuration model, we will use this as the default for our testing
            if (null != _systemConfigurationModelToEdit)
            {
                Notes = _systemConfigurationModelToEdit.Notes;
                ServerAddress = _systemConfigurationModelToEdit.ServerAddress;
                _originalServerAddress = ServerAddress;
                ServerPort = _systemConfigurationModelToEdit.ServerPort;
                ServerConnectionBandwidth = _systemConfigurationModelToEdit.ServerConnectionBandwidth;
                UserName = _systemConfigurationModelToEdit.UserName;
                UserPassword = _systemConfigurationModelToEdit.UserPassword;
                ServerUseSSL = _systemConfigurationModelToEdit.ServerUseSSL;
                DesiredProtocol = _systemConfigurationModelToEdit.GetDesiredProtocol();
                SystemName = _systemConfigurationModelToEdit.ServerAlias;
                WarnOnInsecureCertificate = _systemConfigurationModelToEdit.WarnOnInsecureCertificate;
                LocalhostDisallowsMulticast();
            }
        }

        /// <summary>
        /// Saves the current options before closing the window.
        /// </summary>
        protected override void SaveSystem(IHaveMaskedText passwordProvider, ICloseable windowCloseable)
        {
            // Looks up the stored site by its address at open time; if no site has that address,
            // the result is null and the assignments below throw.
            var currentSystemConfigurationModel = LoginManager.ConfigurationModel.Sites.FirstOrDefault(s => s.ServerAddress.Equals(_systemConfigurationModelToEdit.ServerAddress));

            // Must run before the fields are overwritten, because it compares the stored values
            // with the form.
            HasChangedRequiringLogout = HasSystemConfigurationModelChangedRequiringLogout(currentSystemConfigurationModel);

            currentSystemConfigurationModel.ServerAlias = SystemName;
            currentSystemConfigurationModel.ServerAddress = ServerAddress;
            currentSystemConfigurationModel.ServerPort = ServerPort;
            currentSystemConfigurationModel.Notes = Notes;
            currentSystemConfigurationModel.ServerConnectionBandwidth = ServerConnectionBandwidth;
            // Credentials in the form are ignored when multiple systems are off, so the stored
            // ones are kept as they were.
            if (UseMultipleSystems) //We only use the username and password when we have multiple systems, we always prompt for security without multiple systems.
            {
                currentSystemConfigurationModel.UserName = UserName;
                // A password typed in the box replaces the loaded one (or the one a test saved); an
                // untouched box keeps it.
                currentSystemConfigurationModel.UserPassword = passwordProvider.IsPasswordChanged ? passwordProvider.MaskedText : UserPassword;
            }
            currentSystemConfigurationModel.ServerUseSSL = ServerUseSSL;
            currentSystemConfigurationModel.DesiredProtocol = DesiredProtocol;
            currentSystemConfigurationModel.WarnOnInsecureCertificate = WarnOnInsecureCertificate;
            //We save the current configuration to either a new filename or the existing filename
            DialogResult = SaveCurrentConfiguration();

            //We close the window if it is open
            windowCloseable?.Close();
        }
        
        /// <summary>
        /// A bool that indicates whether, after we save, the options that require a logout have changed
        /// </summary>
        public bool HasChangedRequiringLogout { get;  private set; }

        /// <summary>
        /// Only address, port, SSL, bandwidth and protocols count; alias, notes, credentials and
        /// the certificate warning change without requiring a logout.
        /// </summary>
        private bool HasSystemConfigurationModelChangedRequiringLogout(SystemConfigurationModel originalSystemConfigurationModelValues)
        {
            if ((originalSystemConfigurationModelValues.ServerAddress != ServerAddress)
                      || (originalSystemConfigurationModelValues.ServerPort != ServerPort)
                      || (originalSystemConfigurationModelValues.ServerUseSSL != ServerUseSSL)
                      || (originalSystemConfigurationModelValues.ServerConnectionBandwidth != ServerConnectionBandwidth)
                      || (originalSystemConfigurationModelValues.DesiredProtocol != DesiredProtocol))
                return true;

            return false;
        }
    }
}
