/*
 * Lets the rule response editor configure an event-generating response by wrapping a
 * NotificationSettingsViewModel built around the response's situation. Initialize must run first.
 * It stores the response, builds a fresh inner view model that reuses any users and roles the
 * previous one loaded, and watches the inner situation's AckNeeded flag to switch logging on.
 * FinalizeChangesToResponse saves the inner view model and copies the chosen event type, log flag
 * and custom audio back onto the response's situation. AreSettingsValid reads the inner view
 * model's user-or-role error flag.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    internal class InternalNotificationSettingsViewModel : Common.ViewModel.CommonViewModelBase, IResponseSettingsViewModel
    {
        private NotificationSettingsViewModel _notificationSettingsViewModel;
        private RuleResponseGenerateEventModel _response;
        private readonly IMediaPlayer _mediaPlayer;
        private readonly IModalDialogService _modalDialogService;
        /// <summary>
        /// Holds the AckNeeded handler so a later Initialize can detach it before building a new
        /// observer.
        /// </summary>
        private PropertyObserver<DrareDorSituationModel> _ackNeededObserver;
        /// <summary>
        /// The response's own situation, a different instance from
        /// NotificationSettingsViewModel.Situation, so changes must be copied across.
        /// </summary>
        private DrareDorSituationModel _situationModel;

        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _globalWindowManager;

        public InternalNotificationSettingsViewModel(IMediaPlayer mediaPlayer, IModalDialogService modalDialogService, ISerenityClientService serClient, IGlobalWindowManager globalWindowManager)
        {
            _mediaPlayer = mediaPlayer;
            _modalDialogService = modalDialogService;
            _serClient = serClient;
            _globalWindowManager = globalWindowManager;
        }

        /// <summary>
        /// Replaced on every Initialize call and null before the first one.
        /// </summary>
        public NotificationSettingsViewModel NotificationSettingsViewModel
        {
            get { return _notificationSettingsViewModel; }
            private set { Set(ref _notificationSettingsViewModel, value); }
        }

        public DrareDorSituationModel Situation
        {
            get { return _situationModel; }
            set { Set(ref _situationModel, value); }
        }

        /// <summary>
        /// Needs Initialize to have run, because it reads the inner situation. Setting true while
        /// the type is Info requests a new External event type; setting a value that matches the
        /// current type changes nothing.
        /// </summary>
        public bool IsCustomEvent
        {
            get { return NotificationSettingsViewModel.Situation.Type == SituationType.External; }
            set
            {
                var newSituationType = value ? SituationType.External : SituationType.Info;
                if (newSituationType != NotificationSettingsViewModel.Situation.Type)
                {
                    NotificationSettingsViewModel.Situation.EventType = RuleResponseGenerateEventModel.GetNewSituationType(newSituationType);
                }
            }
        }

        /// <summary>
        /// Returns true when no inner view model exists yet, because the null check falls back to
        /// false before negation.
        /// </summary>
        public bool AreSettingsValid()
        {
            // Settings valid/invalid based on user or role configuration
            return !(NotificationSettingsViewModel?.IsNoUserOrRoleSelectedErrorVisible ?? false);
        }

        /// <summary>
        /// The response must be a RuleResponseGenerateEventModel; any other type leaves _response
        /// null and the next line throws.
        /// </summary>
        public Task Initialize(IRuleResponse response)
        {
            _response = response as RuleResponseGenerateEventModel;
            Situation = _response.SituationModel;

            // On the first call both lists are null; on later calls the lists already loaded are
            // handed to the new view model.
            var recipients = NotificationSettingsViewModel?.AllUsers;
            var roles = NotificationSettingsViewModel?.AllRoles;
            NotificationSettingsViewModel = new NotificationSettingsViewModel(_serClient, _globalWindowManager,
                new List<DrareDorSituationModel> {
                    _response.SituationModel
                },
                _mediaPlayer,
                _modalDialogService,
                recipients?.Select(u => u.User).ToList(),
                roles);
            NotificationSettingsViewModel.IsRuleResponseMode = true;

            // Detaches the handler from the previous inner situation so it stops changing Log
            // after re-initialization.
            _ackNeededObserver?.UnregisterHandler(sit => sit.AckNeeded);
            _ackNeededObserver = new PropertyObserver<DrareDorSituationModel>(NotificationSettingsViewModel.Situation)
                .RegisterHandler(sit => sit.AckNeeded, sit => {
                    if (sit.AckNeeded) {
                        // If AckNeeded is true, the situation "Log to event archive and view" box is checked.
                        Situation.Log = true;
                    }
                });

            // IsCustomEvent depends on the new inner situation, so bindings must be told to read
            // it again.
            NotifyPropertyChanged(nameof(IsCustomEvent));

            // Callers should await this task before using the inner view model's data.
            return NotificationSettingsViewModel.Initialize();
        }

        public void FinalizeChangesToResponse()
        {
            // Runs only if the save command allows it, so a blocked save still lets the copying
            // below proceed.
            NotificationSettingsViewModel?.SaveCommand.ExecuteIfCan();

            // The two types differ only when the user switched between custom and info events
            // during editing.
            if (Situation.Type != NotificationSettingsViewModel.Situation.Type)
            {
                var eventType = NotificationSettingsViewModel.Situation.EventType;
                _response.SituationType = eventType;

                // Update both Situation and NotificationSettingsViewModel.Situation since they are different instances.
                Situation.EventType = eventType;
                // Marks the situation as new because its event type was replaced.
                Situation.IsNewSituation = true;
            }

            // If IsAckNeeded is configured, Log will be handled in PropertyObserver handler.
            if (!IsCustomEvent && !Situation.IsAckNeededConfigured)
            {
                // This must be set *after* updating EventType.
                Situation.Log = false;
            }

            // Runs on every finalize, so the response always carries the inner view model's
            // current audio choice.
            Situation.CustomAudioBinary = NotificationSettingsViewModel.GetCustomAudio();
        }
    }
}
