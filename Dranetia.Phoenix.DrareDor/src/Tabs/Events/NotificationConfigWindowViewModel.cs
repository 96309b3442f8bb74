/*
 * Drives a dialog that edits the notification settings of one or more selected situations and
 * writes them back to the server. The constructor builds a working SituationNotificationModel (a
 * copy of the single situation, or a merge of many), maps its stored flags to one of four
 * notification choices, and snapshots the result. LoadedCommand then fetches roles and any server
 * audio clip and records their starting state. CanExecuteSaveCommand compares the current state
 * with those snapshots. ExecuteSaveCommand turns the chosen option back into stored fields and
 * pushes them, with audio and role preferences, to every selected situation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <summary>
    /// View model behind the notification configuration window; it edits the situation models it
    /// was given in place during save and reports the outcome through Response.
    /// </summary>
    internal class NotificationConfigWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// The constants reference each other, which C# allows in any declaration order: a minute
        /// is 60, an hour 3600 and a day 86400 seconds.
        /// </summary>
        private const int TOTAL_SECONDS_IN_A_DAY = 24 * TOTAL_SECONDS_IN_A_HOUR;
        private const int TOTAL_SECONDS_IN_A_HOUR = 60 * TOTAL_SECONDS_IN_A_MINUTE;
        private const int TOTAL_SECONDS_IN_A_MINUTE = 60;

        /// <summary>
        /// 300 seconds (5 minutes) is shown when AutoAck is -1 (off), and is also the middle entry
        /// of the default snooze list.
        /// </summary>
        private const int DEFAULT_AUTO_ACK_VALUE = 300;

        private readonly IModalDialogService _modalDialogService;
        /// <summary>
        /// The situations chosen by the user; save writes the edited values back into each of these
        /// objects before sending them.
        /// </summary>
        private IList<DrareDorSituationModel> _situations;
        private ISerenityClientService _serClient;
        private MediaPlayerWrapper _mediaPlayer;
        /// <summary>
        /// Snapshots taken once setup is done; CanExecuteSaveCommand compares current values
        /// against them to decide whether anything changed.
        /// </summary>
        private SituationNotificationModel _originalSituation;
        private int _originalAutoAck;
        private List<Collections.SelectionItem<TimeOption>> _originalSnoozeOptions;
        private List<string> _originalRolesSelected;
        private string _originalCustomAudioFile;
        private string _customAudioFile;

        private bool _isSaving;
        private bool _isLoadingNotificationSettings;
        /// <summary>
        /// Set when the selected situations disagree on any merged field, which keeps Save enabled
        /// even if the user changes nothing.
        /// </summary>
        private bool _isMixedValueSelection;
        /// <summary>
        /// Audio clip held on the server for the situation; it takes priority over a local file on
        /// playback and is cleared when a local file is picked.
        /// </summary>
        private ISerByteArray _audio;
        private int _selectedTime;
        private TimeUnits _selectedTimeUnit;

        public SituationNotificationModel Situation { get; private set; }
        public RelayCommand NotificationSelectedCommand { get; private set; }
        public IAsyncCommand<ICloseable> SaveCommand { get; }

        public IAsyncCommand LoadedCommand { get; }

        public RelayCommand<bool> SelectAllRolesCommand { get; private set; }

        public RelayCommand SelectAudioCommand { get; private set; }

        public RelayCommand PlayCustomAudioCommand { get; private set; }

        public RelayCommand PauseCustomAudioCommand { get; private set; }

        public SelectionObservableCollection<DrareDorRoleModel> AllRoles { get; private set; }

        public List<Collections.SelectionItem<TimeOption>> SnoozeOptions { get; private set; }

        /// <summary>
        /// The SaveResponseType that indicates the save results
        /// </summary>
        public SaveResponseType Response { get; set; } = SaveResponseType.CANCEL;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationConfigWindowViewModel"/> class.
        /// </summary>
        /// <param name="serClient"></param>
        /// <param name="situations">List of selected situations</param>
        /// <param name="mediaPlayer">Instance of the IMediaPlayer (from dependency injection)</param>
        /// <param name="modalDialogService"></param>
        public NotificationConfigWindowViewModel(ISerenityClientService serClient, IList<DrareDorSituationModel> situations,
            IMediaPlayer mediaPlayer, IModalDialogService modalDialogService)
        {
            _serClient = serClient;
            _modalDialogService = modalDialogService;

            // Every open, end and failure event refreshes IsCustomAudioPlaying so the play and
            // pause controls follow the player.
            _mediaPlayer = mediaPlayer as MediaPlayerWrapper;
            _mediaPlayer.MediaOpened += MediaPlayer_UpdateStatus;
            _mediaPlayer.MediaEnded += MediaPlayer_UpdateStatus;
            _mediaPlayer.MediaFailed += MediaPlayer_UpdateStatus;

            _situations = situations;

            // With several situations, a labelled empty model is filled only with values that all
            // of them share.
            if (HasMultipleSituations)
            {
                Situation = new SituationNotificationModel(
                    string.Format(PhoenixStrings.MultipleItemsSelectedLabel, _situations.Count));

                InitializeSituationWithSelectedValues(Situation);
            }
            else
            {
                // With one situation the working model is built from that situation's values.
                Situation = new SituationNotificationModel(_situations.First());
            }
            
            NotificationSelectedCommand = new RelayCommand(ExecuteNotificationSelectedCommand);
            SaveCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadedCommand);

            SelectAllRolesCommand = new RelayCommand<bool>(ExecuteSelectAllRolesCommand);

            SelectAudioCommand = new RelayCommand(ExecuteSelectAudioCommand);
            PlayCustomAudioCommand = new RelayCommand(ExecutePlayCustomAudioCommand);
            PauseCustomAudioCommand = new RelayCommand(ExecutePauseCustomAudioCommand);

            AllRoles = new SelectionObservableCollection<DrareDorRoleModel>();
            SnoozeOptions = new List<Collections.SelectionItem<TimeOption>>();
            // Snooze options must exist before LoadNotificationView, which selects among them, and
            // the snapshots below must be taken after both steps so the initial state does not
            // count as a change.
            LoadTimeOptions();
            LoadPreferences();

            LoadNotificationView();

            _originalSituation = new SituationNotificationModel(Situation);
            // Stores the auto-ack value as seconds converted back from SelectedTime and
            // SelectedTimeUnit, so it matches what GetAutoAckValue returns later.
            _originalAutoAck = GetAutoAckValue();
            _originalSnoozeOptions = SnoozeOptions.Copy();

            NotifyPropertyChanged(nameof(HasMultipleSituations));
        }

        /// <summary>
        /// Also called directly after stop and play, not only from player events.
        /// </summary>
        private async void MediaPlayer_UpdateStatus(object sender, EventArgs e)
        {
            // media player either hasn't opened or closed before UI thread tries to check it
            // so do this quick fudge to make sure it is ready/stopped/sound
            await Task.Delay(100);
            NotifyPropertyChanged(nameof(IsCustomAudioPlaying));
        }

        /// <summary>
        /// Playing means the position has moved past zero but not yet reached the clip length; a
        /// position of zero always reads as not playing.
        /// </summary>
        public bool IsCustomAudioPlaying => _mediaPlayer.Position.TotalMilliseconds > 0 ? _mediaPlayer.Position.TotalSeconds < _mediaPlayer.TotalSeconds : false;

        public bool HasMultipleSituations => _situations.Count() > 1;

        #region Data Binding Properties

        public bool IsSaving
        {
            get => _isSaving;
            set => Set(ref _isSaving, value);
        }

        public string CustomAudioFile
        {
            get => _customAudioFile;
            set => Set(ref _customAudioFile, value);
        }

        /// <summary>
        /// True when a notification type other than None is chosen and no role is ticked; while
        /// true, Save stays disabled.
        /// </summary>
        public bool IsNoRoleSelectedErrorVisible
        {
            get { return !Situation.IsNoneSelected && (Situation.IsNoneSelected || !AllRoles.IsAnySelected); }
        }

        public bool IsLoadingNotificationSettings
        {
            get => _isLoadingNotificationSettings;
            set => Set(ref _isLoadingNotificationSettings, value);
        }

        /// <summary>
        /// SelectedTime counts in SelectedTimeUnit; GetAutoAckValue multiplies the two into
        /// seconds.
        /// </summary>
        public int SelectedTime
        {
            get => _selectedTime;
            set => Set(ref _selectedTime, value);
        }

        public TimeUnits SelectedTimeUnit
        {
            get => _selectedTimeUnit;
            set => Set(ref _selectedTimeUnit, value);
        }

        /// <summary>
        /// Holds the seconds value last loaded by SetAutoAckValue; edits to SelectedTime or
        /// SelectedTimeUnit do not update it.
        /// </summary>
        public int TotalSeconds { get; private set; }
        #endregion

        public override void Cleanup()
        {
            base.Cleanup();
        }

        #region Private Methods

        /// <summary>
        /// Rebuilds the five fixed snooze choices; selection is later matched by each option's
        /// TotalSeconds against the situation's snooze intervals.
        /// </summary>
        private void LoadTimeOptions()
        {
            SnoozeOptions.Clear();

            SnoozeOptions.Add(new Collections.SelectionItem<TimeOption>(new TimeOption(1, 0)));
            SnoozeOptions.Add(new Collections.SelectionItem<TimeOption>(new TimeOption(5, 0)));
            SnoozeOptions.Add(new Collections.SelectionItem<TimeOption>(new TimeOption(15, 0)));
            SnoozeOptions.Add(new Collections.SelectionItem<TimeOption>(new TimeOption(30, 0)));
            SnoozeOptions.Add(new Collections.SelectionItem<TimeOption>(new TimeOption(60, 0)));
        }

        /// <summary>
        /// The parameter shadows the property; the constructor passes the property itself, so both
        /// names refer to the same model. Each field is copied only when all situations equal the
        /// first one; otherwise it keeps the model's default and the selection is marked mixed. For
        /// example, AckNeeded values of true and false leave AckNeeded unset.
        /// </summary>
        private void InitializeSituationWithSelectedValues(SituationNotificationModel Situation)
        {
            if (_situations?.Any() ?? false)
            {
                var ackNeeded = _situations
                    .FirstOrDefault()
                    .AckNeeded;

                if (_situations.All(situation => situation.AckNeeded == ackNeeded))
                {
                    Situation.AckNeeded = ackNeeded;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var audibleLoopDelay = _situations
                    .FirstOrDefault()
                    .AudibleLoopDelay;

                if (_situations.All(situation => situation.AudibleLoopDelay == audibleLoopDelay))
                {
                    Situation.AudibleLoopDelay = audibleLoopDelay;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var audibleNotify = _situations
                    .FirstOrDefault()
                    .AudibleNotify;

                if (_situations.All(situation => situation.AudibleNotify == audibleNotify))
                {
                    Situation.AudibleNotify = audibleNotify;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var audiblePlayCount = _situations
                    .FirstOrDefault()
                    .AudiblePlayCount;

                if (_situations.All(situation => situation.AudiblePlayCount == audiblePlayCount))
                {
                    Situation.AudiblePlayCount = audiblePlayCount;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var autoAck = _situations
                    .FirstOrDefault()
                    .AutoAck;

                if (_situations.All(situation => situation.AutoAck == autoAck))
                {
                    Situation.AutoAck = autoAck;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var expandBanner = _situations
                    .FirstOrDefault()
                    .ExpandBanner;

                if (_situations.All(situation => situation.ExpandBanner == expandBanner))
                {
                    Situation.ExpandBanner = expandBanner;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var notify = _situations
                    .FirstOrDefault()
                    .Notify;

                if (_situations.All(situation => situation.Notify == notify))
                {
                    Situation.Notify = notify;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var sourceDeviceId = _situations
                    .FirstOrDefault()
                    .SourceDeviceId;

                if (_situations.All(situation => situation.SourceDeviceId == sourceDeviceId))
                {
                    Situation.SourceDeviceId = sourceDeviceId;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                // Starts with an empty notification id list, because no single set of ids applies
                // to several situations.
                Situation.NotificationIds = new List<string>();

                // Uses the first situation that has a non-null snooze list as the reference.
                var snoozeIntervals = _situations
                    ?.Where(situation => situation.SnoozeIntervals != null)
                    .FirstOrDefault()
                    ?.SnoozeIntervals;

                // When no situation has a snooze list, the default is 60, 300 and 600 seconds; a
                // common list is taken only if every situation has one with the same values in the
                // same order.
                if (snoozeIntervals == null)
                {
                    Situation.SnoozeIntervals = new List<int>
                    {
                        TOTAL_SECONDS_IN_A_MINUTE,
                        DEFAULT_AUTO_ACK_VALUE,
                        10 * TOTAL_SECONDS_IN_A_MINUTE
                    };
                }
                else if (_situations.All(situation => situation.SnoozeIntervals != null &&
                    snoozeIntervals.SequenceEqual(situation.SnoozeIntervals)))
                {
                    Situation.SnoozeIntervals = snoozeIntervals;
                }
                else
                {
                    _isMixedValueSelection = true;
                }

                var notification = _situations
                    .FirstOrDefault()
                    .Notification;

                if (_situations.All(situation => situation.Notification == notification))
                {
                    Situation.Notification = notification;
                }
                else
                {
                    // When the notification types differ and none of them is NONE, Banner is
                    // preselected; if any is NONE, the model's default is left in place.
                    if (!_situations.Any(situation => situation.Notification == NotificationType.NONE))
                    {
                        Situation.Notification = NotificationType.BANNER;
                    }

                    _isMixedValueSelection = true;
                }

                // Sets the radio-button flag that matches the merged notification type.
                switch (Situation.Notification)
                {
                    case NotificationType.NONE:
                        Situation.IsNoneSelected = true;
                        break;
                    case NotificationType.BANNER:
                        Situation.IsBannerSelected = true;
                        break;
                    case NotificationType.BANNER_REQUIRING_ACKNOWLEDGEMENT:
                        Situation.IsBannerAckSelected = true;
                        break;
                    case NotificationType.ACKNOWLEDGEMENT:
                        Situation.IsAckSelected = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the stored flags to a choice: neither AckNeeded nor Notify gives None; Notify alone
        /// gives Banner; both give Banner with acknowledgement when PopupBanner is set, otherwise
        /// Acknowledgement. AckNeeded without Notify sets no flag here.
        /// </summary>
        private void LoadPreferences()
        {
            if (!Situation.AckNeeded && !Situation.Notify)
            {
                Situation.IsNoneSelected = true;
            }
            else if (!Situation.AckNeeded && Situation.Notify)
            {
                Situation.IsBannerSelected = true;
            }
            else if (Situation.AckNeeded && Situation.Notify)
            {
                if (Situation.PopupBanner)
                {
                    Situation.IsBannerAckSelected = true;
                }
                else
                {
                    Situation.IsAckSelected = true;
                }
            }
        }

        /// <summary>
        /// Fills the dependent options for the selected choice; it runs again whenever the user
        /// picks another choice, so switching back reloads values from the model.
        /// </summary>
        private void LoadNotificationView()
        {
            if (Situation.IsNoneSelected)
            {
                Situation.ShouldPlaySound = false;
                Situation.ShouldAutoAck = false;
                Situation.ShouldAllowSnooze = false;
                EnableSnoozeOptions(null);
                Situation.ShouldNotHideCellAlerts = false;
            }
            else if (Situation.IsBannerSelected)
            {
                Situation.ShouldPlaySound = Situation.AudibleNotify;
                // Banner always shows auto-acknowledge as on, so an AutoAck of -1 still shows the
                // 5 minute default.
                Situation.ShouldAutoAck = true;
                SetAutoAckValue(Situation.AutoAck);
                Situation.ShouldAllowSnooze = false;
                EnableSnoozeOptions(null);
                Situation.ShouldNotHideCellAlerts = Situation.ExpandBanner;
            }
            else if (Situation.IsBannerAckSelected)
            {
                Situation.ShouldPlaySound = Situation.AudibleNotify;

                // -1 marks auto-acknowledge as off; SetAutoAckValue still shows the 5 minute
                // default so the field is filled if the user turns it on.
                var isAutoAckEnabled = Situation.AutoAck != -1;
                Situation.ShouldAutoAck = isAutoAckEnabled;
                SetAutoAckValue(Situation.AutoAck);

                // A null list compares as not greater than zero, so a missing list turns snooze
                // off as an empty one does.
                var hasSnooze = Situation.SnoozeIntervals?.Count > 0;
                Situation.ShouldAllowSnooze = hasSnooze;
                EnableSnoozeOptions(Situation.SnoozeIntervals);
                Situation.ShouldNotHideCellAlerts = Situation.ExpandBanner;
            }
            else if (Situation.IsAckSelected)
            {
                Situation.ShouldPlaySound = Situation.AudibleNotify;

                var isAutoAckEnabled = Situation.AutoAck != -1;
                Situation.ShouldAutoAck = isAutoAckEnabled;
                SetAutoAckValue(Situation.AutoAck);

                Situation.ShouldAllowSnooze = false;
                EnableSnoozeOptions(null);
                Situation.ShouldNotHideCellAlerts = Situation.ExpandBanner;
            }
        }

        /// <summary>
        /// Replaces the role list with the server's roles, then ticks those that every selected
        /// situation shares.
        /// </summary>
        private async Task LoadRoles()
        {
            AllRoles.Clear();
            var roles = (await _serClient.GetRolesAsync(true)).Select(r => new Collections.SelectionItem<DrareDorRoleModel>(r));
            foreach (var role in roles)
            {
                AllRoles.Add(role);
            }

            var roleIds = GetSelectedRoles();

            if (roleIds != null)
            {
                // A set gives constant-time lookup while matching each loaded role by Id.
                var roleIdSet = new HashSet<string>(roleIds);
                foreach (var role in AllRoles.Where(r => roleIdSet.Contains(r.Element.Id)))
                {
                    role.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Flattens the role ids of the first situation's notifications and returns them only if
        /// every situation yields the same ids in the same order. For example, [a, b] and [b, a]
        /// count as different and give null, so no role is pre-ticked.
        /// </summary>
        private IEnumerable<string> GetSelectedRoles()
        {
            IEnumerable<string> selectedRoles = _situations.FirstOrDefault().Notifications?.SelectMany(n => n.RoleIds);

            if (selectedRoles == null)
            {
                return null;
            }

            foreach (var situation in _situations)
            {
                IEnumerable<string> roles = situation.Notifications?.SelectMany(n => n.RoleIds);

                bool hasSameRoles = roles != null && selectedRoles.SequenceEqual(roles);

                if (!hasSameRoles)
                {
                    return null;
                }
            }

            return selectedRoles;
        }

        /// <summary>
        /// Looks up a server clip for the working model and picks the custom or standard chime to
        /// match.
        /// </summary>
        private async Task LoadSoundOptions()
        {
            _audio = await _serClient.SituationAudioClip(Situation);

            if (_audio != null)
            {
                Situation.IsCustomChimeSelected = true;
                // The same flag is set on the snapshot so that loading a chime choice is not seen
                // as a user change.
                _originalSituation.IsCustomChimeSelected = true;
                CustomAudioFile = PhoenixStrings.ServerAudioFileLabel;
            }
            else
            {
                Situation.IsStandardChimeSelected = true;
                _originalSituation.IsStandardChimeSelected = true;
            }
        }

        /// <summary>
        /// The loading flag is raised before the delay so the view can show progress. Role and
        /// audio snapshots are taken only after both loads succeed; on an exception the error is
        /// logged, the snapshots stay null, and role and audio changes then do not count toward
        /// enabling Save.
        /// </summary>
        private async Task ExecuteLoadedCommand()
        {
            try
            {
                IsLoadingNotificationSettings = true;
                await Task.Delay(500);
                await LoadRoles();
                await LoadSoundOptions();
                IsLoadingNotificationSettings = false;
                _originalRolesSelected = AllRoles
                    .Where(item => item.IsSelected)
                    .Select(item => item.Element.Id)
                    .ToList();
                _originalCustomAudioFile = CustomAudioFile;
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting roles.", ex);
            }
        }

        /// <summary>
        /// Lets the user pick a local audio file through the modal dialog service; a cancelled
        /// dialog leaves everything unchanged.
        /// </summary>
        private void ExecuteSelectAudioCommand()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".mp3";
            openFileDialog.Filter = "MP3 (*.mp3)|*.mp3|AACP (*.aacp)|*.aacp|AAC (*.aac)|*.aac|GPP (*.gpp)|*.gpp|GPP2 (*.gpp2)|*.gpp2|MP4 (*.mp4)|*.mp4|MP4A (*.mp4a)|*.mp4a|MP4G (*.mp4g)|*.mp4g|MPA (*.mpa)|*.mpa|MPEG (*.mpeg)|*.mpeg|WAV (*.wav)|*.wav|WAX (*.wax)|*.wax|WMA (*.wma)|*.wma";
            bool? dialogResult = _modalDialogService.ShowModalDialog(openFileDialog);

            if (dialogResult.HasValue && dialogResult.Value)
            {
                // Playback is stopped so the old clip does not keep playing after a new file is
                // chosen.
                CustomAudioFile = openFileDialog.FileName;
                ExecutePauseCustomAudioCommand();
                // Dropping the server clip makes the next play use the picked local file, because
                // a server clip is otherwise played first.
                if (_audio != null)
                {
                    _audio = null;
                }
            }
        }

        /// <summary>
        /// Stops and closes the player, then refreshes the playing state without waiting for a
        /// player event.
        /// </summary>
        private void ExecutePauseCustomAudioCommand()
        {
            _mediaPlayer.StopFromUI();
            _mediaPlayer.CloseFromUI();
            MediaPlayer_UpdateStatus(this, EventArgs.Empty);
        }

        /// <summary>
        /// A server clip takes priority over a local path. With neither, with a local file that
        /// can't be read (locked, say), or with no extension, nothing plays, but the status is
        /// still refreshed.
        /// </summary>
        private async void ExecutePlayCustomAudioCommand()
        {

            byte[] bytes = null;
            string extension = string.Empty;

            // Server side audio
            if (_audio != null)
            {
                bytes = _audio.Bytes;
                extension = AudioHelper.ContentTypeToFileExtension(_audio.ContentType);
            }
            // Local audio
            else if (!string.IsNullOrWhiteSpace(CustomAudioFile) && File.Exists(CustomAudioFile))
            {
                try
                {
                    bytes = File.ReadAllBytes(CustomAudioFile);
                    extension = Path.GetExtension(CustomAudioFile);
                }
                catch (Exception ex)
                {
                    Log.WarnException("Threw while attempting to read custom sound", ex);
                }
            }

            if (bytes != null &&   !string.IsNullOrWhiteSpace(extension) )
            {
                try
                {
                    // The clip is written to one fixed file name in the temp folder, with the
                    // source extension so the player can pick a decoder; the player is stopped and
                    // closed first so the previous copy is released before it is deleted and
                    // rewritten.
                    string path = Path.Combine(Path.GetTempPath(), "DranetiaToolboxAudio" + extension);
                    _mediaPlayer.StopFromUI();
                    _mediaPlayer.CloseFromUI();
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }

                    File.WriteAllBytes(path, bytes);

                    Uri uri = new Uri(path);
                    await _mediaPlayer.OpenFromUIAsync(uri);
                    _mediaPlayer.PlayFromUI();
                }
                catch (Exception ex)
                {
                    Log.WarnException("Threw while attempting to play custom sound", ex);
                }
            }
            // Runs whether or not playback started, so the controls reflect the real player state.
            MediaPlayer_UpdateStatus(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Only roles whose state differs from isChecked are changed, so roles already in that
        /// state raise no change.
        /// </summary>
        private void ExecuteSelectAllRolesCommand(bool isChecked)
        {
            foreach (var role in AllRoles?.Where(role => !role.IsSelected.Equals(isChecked)))
            {
                role.IsSelected = isChecked;
            }
        }

        /// <summary>
        /// Save needs no save in progress and no missing-role error. It also needs one of these: a
        /// mixed selection, or a working model that differs from its snapshot, or, when the choice
        /// is not None, a changed audio file, auto-ack seconds, snooze selection or role selection.
        /// The auto-ack check is skipped when GetAutoAckValue returns -1.
        /// </summary>
        private bool CanExecuteSaveCommand(ICloseable window)
        {
            return !IsSaving && Situation != null && AllRoles != null && !IsNoRoleSelectedErrorVisible && (_isMixedValueSelection ||
                   (Situation != null && _originalSituation != null && !Situation.Equals(_originalSituation)) ||
                   !Situation.IsNoneSelected && ((CustomAudioFile != null && _originalCustomAudioFile != null && !CustomAudioFile.Equals(_originalCustomAudioFile))
                   || (GetAutoAckValue() != -1 && !GetAutoAckValue().Equals(_originalAutoAck))
                   || (SnoozeOptions != null && _originalSnoozeOptions != null && !SnoozeOptions.SequenceEqual(_originalSnoozeOptions, new IsSelectedChangedComparer<TimeOption>()))
                   || IsRoleSelectionDirty()));
        }

        /// <summary>
        /// Compares selected role ids with the snapshot in list order; before the snapshot exists
        /// this reports no change.
        /// </summary>
        private bool IsRoleSelectionDirty()
        {
            if (AllRoles == null || _originalRolesSelected == null)
            {
                return false;
            }

            List<string> selectedRoles = AllRoles.Where(item => item.IsSelected).Select(item => item.Element.Id).ToList();

            return !_originalRolesSelected.SequenceEqual(selectedRoles);
        }

        /// <summary>
        /// Turns the chosen option into stored fields, then updates each selected situation on the
        /// server one at a time, each call awaited before the next.
        /// </summary>
        private async Task ExecuteSaveCommand(ICloseable window)
        {
            IsSaving = true;

            if (Situation.IsNoneSelected)
            {
                Situation.SnoozeIntervals = new List<int>();
                Situation.AckNeeded = false;
                Situation.Notify = false;
                Situation.AutoAck = -1;
                Situation.ExpandBanner = false;
                Situation.PopupBanner = false;
                Situation.AudibleNotify = false;
                // None clears every role tick in the list; the role preferences themselves are not
                // saved for None.
                SelectAllRolesCommand.Execute(false);
            }
            else if (Situation.IsBannerSelected)
            {
                Situation.SnoozeIntervals = new List<int>();
                Situation.AckNeeded = false;
                Situation.Notify = true;
                Situation.AutoAck = GetAutoAckValue();
                Situation.ExpandBanner = Situation.ShouldNotHideCellAlerts;
                Situation.PopupBanner = true;
                Situation.AudibleNotify = Situation.ShouldPlaySound;
            }
            else if (Situation.IsBannerAckSelected)
            {
                // Snooze seconds come from the ticked options in list order; with snooze off the
                // list is empty rather than null.
                Situation.SnoozeIntervals = Situation.ShouldAllowSnooze
                    ? SnoozeOptions
                        .Where(so => so.IsSelected)
                        .Select(si => (int)si.Element.TotalSeconds)
                        .ToList()
                    : new List<int>();
                Situation.AckNeeded = true;
                Situation.Notify = true;
                Situation.AutoAck = Situation.ShouldAutoAck ? GetAutoAckValue() : -1;
                Situation.ExpandBanner = Situation.ShouldNotHideCellAlerts;
                Situation.PopupBanner = true;
                Situation.AudibleNotify = Situation.ShouldPlaySound;
            }
            else if (Situation.IsAckSelected)
            {
                Situation.SnoozeIntervals = new List<int>();
                Situation.AckNeeded = true;
                Situation.Notify = true;
                Situation.AutoAck = Situation.ShouldAutoAck ? GetAutoAckValue() : -1;
                Situation.ExpandBanner = Situation.ShouldNotHideCellAlerts;
                Situation.PopupBanner = false;
                Situation.AudibleNotify = Situation.ShouldPlaySound;
            }

            // Without sound, loop delay and play count go back to 0 and 1.
            if (!Situation.AudibleNotify)
            {
                Situation.AudibleLoopDelay = 0;
                Situation.AudiblePlayCount = 1;
            }

            // Each situation gets its audio change, its copied values, its role preferences and
            // then its edit, in that order.
            foreach (var situation in _situations)
            {
                if (Situation.AudibleNotify)
                {
                    // The standard chime deletes any server clip; a custom chime uploads only when
                    // CustomAudioFile names an existing local file, so a server clip that was
                    // loaded is left as it is.
                    if (Situation.IsStandardChimeSelected)
                    {
                        await _serClient.DeleteAudioAsync(situation);
                    }
                    else if (Situation.IsCustomChimeSelected &&
                             File.Exists(CustomAudioFile))
                    {
                        await _serClient.SetAudioAsync(situation, CustomAudioFile);
                    }
                }

                // Copy over all of the (possibly) changed values
                situation.AckNeeded = Situation.AckNeeded;
                situation.AudibleLoopDelay = Situation.AudibleLoopDelay;
                situation.AudibleNotify = Situation.AudibleNotify;
                situation.AudiblePlayCount = Situation.AudiblePlayCount;
                situation.AutoAck = Situation.AutoAck;
                situation.ExpandBanner = Situation.ExpandBanner;
                situation.PopupBanner = Situation.PopupBanner;
                situation.Notify = Situation.Notify;
                situation.SnoozeIntervals = Situation.SnoozeIntervals;

                // Recomputes the situation's notification type from the fields just copied.
                situation.Notification = situation.GetNotificationType();

                await SaveNotificationPreferences(situation);

                await _serClient.EditSituation(situation);
            }

            // Response and window closing are reached only when every server call completed.
            IsSaving = false;
            Response = SaveResponseType.SAVED;
            window?.Close();
        }

        private async Task SaveNotificationPreferences(DrareDorSituationModel situation)
        {
            // None skips role preferences, leaving the roles stored for the situation untouched.
            if (this.Situation.IsNoneSelected == true)
            {
                return;
            }

            // Every situation receives the same ticked role ids, taken from the shared role list.
            situation.Roles = AllRoles.Where(role => role.IsSelected).Select(role => role.Element.Id).ToList();
            await _serClient.SaveNotificationPreferences(situation);
        }

        /// <summary>
        /// Converts the time field to seconds, for example 2 with HOURS gives 2 × 3600 = 7200; an
        /// unknown unit gives -1.
        /// </summary>
        private int GetAutoAckValue()
        {
            switch (SelectedTimeUnit)
            {
                case TimeUnits.SECONDS:
                    return SelectedTime;

                case TimeUnits.MINUTES:
                    return SelectedTime * TOTAL_SECONDS_IN_A_MINUTE;

                case TimeUnits.HOURS:
                    return SelectedTime * TOTAL_SECONDS_IN_A_HOUR;

                case TimeUnits.DAYS:
                    return SelectedTime * TOTAL_SECONDS_IN_A_DAY;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Shows seconds in the largest unit that divides them exactly. For example, 7200 is not a
        /// multiple of 86400 but is a multiple of 3600, so it shows as 2 HOURS; 90 shows as 90
        /// SECONDS; -1 becomes 300, which shows as 5 MINUTES.
        /// </summary>
        private void SetAutoAckValue(int autoAck)
        {
            TotalSeconds = autoAck == -1 ? DEFAULT_AUTO_ACK_VALUE : autoAck;

            if (TotalSeconds % TOTAL_SECONDS_IN_A_DAY == 0 /* 24 hours */)
            {
                SelectedTime = TotalSeconds / TOTAL_SECONDS_IN_A_DAY;
                SelectedTimeUnit = TimeUnits.DAYS;
            }
            else if (TotalSeconds % TOTAL_SECONDS_IN_A_HOUR == 0  /* 60 minutes */)
            {
                SelectedTime = TotalSeconds / TOTAL_SECONDS_IN_A_HOUR;
                SelectedTimeUnit = TimeUnits.HOURS;
            }
            else if (TotalSeconds % TOTAL_SECONDS_IN_A_MINUTE == 0 /* 60 seconds */)
            {
                SelectedTime = TotalSeconds / TOTAL_SECONDS_IN_A_MINUTE;
                SelectedTimeUnit = TimeUnits.MINUTES;
            }
            else
            {
                SelectedTime = TotalSeconds;
                SelectedTimeUnit = TimeUnits.SECONDS;
            }
        }

        /// <summary>
        /// Null clears every option. Otherwise all options are cleared first and then those whose
        /// TotalSeconds appear in Situation.SnoozeIntervals are ticked; the list passed in is
        /// checked only for null.
        /// </summary>
        private void EnableSnoozeOptions(IList<int> options)
        {
            if (options == null)
            {
                SnoozeOptions.ForEach(so => so.IsSelected = false);
                return;
            }

            EnableSnoozeOptions(null);

            foreach (var snoozeOption in
                SnoozeOptions.Where(so => Situation.SnoozeIntervals.Any(si => si == so.Element.TotalSeconds)))
            {
                snoozeOption.IsSelected = true;
            }
        }

        /// <summary>
        /// Runs when the user picks a notification choice, reloading the dependent options for it.
        /// </summary>
        private void ExecuteNotificationSelectedCommand()
        {
            LoadNotificationView();
        }

        #endregion
    }
}
