/*
 * Base for login managers: holds the workstation's ConfigurationModel, decides whether enough is
 * configured to log in, checks credentials against the configured admin account and saves changes
 * through ConfigurationFileHelper and the workstation data repository. LoadConfiguration takes the
 * cached or on-disk model from the helper. SaveConfiguration copies new values into the held
 * model, writes the workstation mode and the file, then broadcasts ConfigurationSavedMessage and a
 * change to IsConfigured. Audit events go through the security manager's event repository, tagged
 * with a workstation id that is generated and saved on first use. LoginCallbackParams bundles the
 * system, user, error and connection state of a login attempt.
 */
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using NodaTime;
using NodaTime.TimeZones;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Plain carrier filled by its constructor; no argument is checked.
    /// </summary>
    public class LoginCallbackParams
    {
        public Exception Exception { get; set; }
        public ISerSystem SerenitySystem { get; set; }
        public ISerUser SerenityUser { get; set; }
        public SystemConnectionState SystemConnectionState { get; set; }

        public LoginCallbackParams(ISerSystem serenitySystem, ISerUser serenityUser, Exception exception, SystemConnectionState systemConnectionState)
        {
            Exception = exception;
            SerenitySystem = serenitySystem;
            SerenityUser = serenityUser;
            SystemConnectionState = systemConnectionState;
        }
    }

    public abstract class LoginManagerBase : SeViewModelBase, ILoginManager
    {
        protected readonly IOrchestrator _orchestrator;
        protected readonly ISecurityManager _securityManager;
        protected readonly IWorkstationDataRepository _workstationDataRepo;

        protected LoginViewState _viewState;
        protected ISerUser _currentUser;

        /// <summary>
        /// Starts as an empty model so readers work before LoadConfiguration; LoadConfiguration may
        /// later set it to null.
        /// </summary>
        private ConfigurationModel _configurationModel = new ConfigurationModel();

        public virtual ConfigurationModel ConfigurationModel
        {
            get { return _configurationModel; }
            set
            {
                _configurationModel = value;
            }
        }

        public virtual bool IsConfigured
        {
            get
            {
                // All parts must hold: a current site with a server address, a port that
                // WithinRange accepts for 1 to 65535, and both admin fields set. The ?. chains
                // compared with == true turn a missing model or site into false instead of
                // throwing.
                var isConfigured = ConfigurationModel?.CurrentSite?.ServerAddress.HasValue() == true &&
                    ConfigurationModel?.CurrentSite?.ServerPort.WithinRange(1, 65535) == true &&
                    ConfigurationModel?.AdminUsername.HasValue() == true && ConfigurationModel?.AdminPassword.HasValue() == true;
                return isConfigured;
            }
        }

        public virtual ISerUser CurrentUser { get; set; }
        public virtual LoginViewState ViewState { get; set; }

        protected LoginManagerBase(IOrchestrator orchestrator,
                                   ISecurityManager securityManager,
                                   IWorkstationDataRepository workstationDataRepo)
        {
            // Any missing dependency fails construction; the exception carries no parameter name.
            if(orchestrator == null || securityManager == null || workstationDataRepo == null)
            {
                throw new ArgumentNullException();
            }

            _orchestrator = orchestrator;
            _securityManager = securityManager;
            _workstationDataRepo = workstationDataRepo;
        }

        public virtual void ApplicationShuttingDown()
        {
            if(CurrentUser != null)
            {
                // The audit task isn't awaited here, so shutdown goes on while the logoff event is
                // sent.
                PushClientAuditEvent("client/logoff", CurrentUser.UPN);
            }
        }
        
        public abstract void UserLoggedOut(LoginViewState viewState);

        public virtual bool IsAdminCredentials(string username, string password)
        {
            // Exact, case-sensitive comparison against the plaintext admin credentials that the
            // helper decrypts on load; false when no model is held.
            return this.ConfigurationModel != null &&
                   string.Equals(this.ConfigurationModel.AdminUsername, username) &&
                   string.Equals(this.ConfigurationModel.AdminPassword, password);
        }

        public virtual bool LoadConfiguration()
        {
            // The helper returns its cache when it has one, so this doesn't reread the file; false
            // means nothing could be loaded.
            this.ConfigurationModel = ConfigurationFileHelper.LoadConfiguration();
            return this.ConfigurationModel != null;
        }

        void ILoginManager.LoadConfiguration()
        {
            LoadConfiguration();
        }

        /// <summary>
        /// Values are copied into the held instance instead of replacing it, so existing references
        /// to ConfigurationModel stay valid. Steps run in order: copy, workstation mode, file,
        /// message, IsConfigured notice; an exception in one step skips those after it.
        /// </summary>
        public virtual bool SaveConfiguration(ConfigurationModel newConfiguration)
        {
            if (this.ConfigurationModel == null)
            {
                this.ConfigurationModel = new ConfigurationModel();
            }

            this.ConfigurationModel.CopyFrom(newConfiguration);
            this.SaveWorkstationData(this.ConfigurationModel.WorkstationMode);
            
            // The helper caches newConfiguration itself, not the held copy.
            ConfigurationFileHelper.SaveConfiguration(newConfiguration);

            Messenger.Default.Send(new ConfigurationSavedMessage(this.ConfigurationModel));
            // The log-in window shows the credentials once the workstation is configured.
            NotifyPropertyChanged(nameof(IsConfigured));

            return true;
        }

        private void SaveWorkstationData(Dranetia.Phoenix.DataTypes.Enum.WorkstationModeOption mode)
        {
            // Repository data is loaded only if it isn't already in memory.
            var workstationData = _workstationDataRepo.WorkstationData ?? _workstationDataRepo.Load();
            workstationData.WorkstationMode = mode;
            _workstationDataRepo.Save();
        }

        protected Task PushClientAuditEvent(string situationType, string userName)
        {
            return PushClientAuditEvent(null, situationType, userName);
        }

        protected async Task PushClientAuditEvent(ISerSystem system, string situationType, string userName)
        {
            var serEvent = new SerNewEvent();
            serEvent.SituationType = situationType;
            // May create and save a workstation id. This runs outside the try, so a failure there
            // faults the returned task instead of being logged.
            serEvent.SourceDeviceID = this.GetWorkstationId();
            serEvent.SourceUserName = userName;
            // Local time, not UTC.
            serEvent.Time = DateTime.Now;

            try
            {
                // With a system the event is sent to that system's id; otherwise the overload
                // without one is used.
                if (system != null)
                {
                    await _securityManager.Repository.Events.AddClientEvent2(system.ID, serEvent);
                }
                else
                {
                    await _securityManager.Repository.Events.AddClientEvent2(serEvent);
                }

                Log.Debug($"Sent ClientEvent2 [ sourceUserName: {userName} situationType: {situationType} ]");
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// ConfigurationModel must be non-null. The id is created once and persisted by passing the
        /// held model to SaveConfiguration, which also writes the file and sends
        /// ConfigurationSavedMessage.
        /// </summary>
        public string GetWorkstationId()
        {
            if (string.IsNullOrEmpty(ConfigurationModel.WorkstationId))
            {
                ConfigurationModel.WorkstationId = Guid.NewGuid().ToString();
                this.SaveConfiguration(ConfigurationModel);
            }
            return ConfigurationModel.WorkstationId;
        }

    }    
}
