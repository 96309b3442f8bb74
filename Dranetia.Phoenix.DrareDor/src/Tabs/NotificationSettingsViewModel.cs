/*
 * Edits the notification settings of one or more situation models through a single working copy
 * held in Situation. With one model the working copy is a copy of it; with several it is a
 * placeholder that keeps only the values every model shares. Loading fills the user, role and
 * audio state at the same time. The custom-audio fields (_audio, CustomAudioFile,
 * IsCustomChimeSelected) are shared by loading, file selection, preview playback and saving.
 * Saving writes the working values back into every model and, outside rule-response mode, sends
 * them to the server client, then marks Response as SAVED.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    /// <summary>
    /// Bound view model for the notification settings dialog; commands and properties here are what
    /// the view binds to.
    /// </summary>
    public class NotificationSettingsViewModel : CommonViewModelBase
    {
        #region CONSTANTS
        private const int TOTAL_SECONDS_IN_A_DAY = 60 * 60 * 24; //24 hours
        private const int TOTAL_SECONDS_IN_A_HOUR = 60 * 60; //60 minutes
        private const int TOTAL_SECONDS_IN_A_MINUTE = 60;
        /// <summary>
        /// Used when the stored auto-ack is -1 (disabled), so the editor still shows a value: 300
        /// seconds becomes 5 Minutes in SetAutoAckValue.
        /// </summary>
        private const int DEFAULT_AUTO_ACK_VALUE = 60 * 5; // 5 minutes default when enabled

        /// <summary>
        /// Limit in bytes, compared with FileInfo.Length using a strict greater-than, so a file of
        /// exactly 5,000,000 bytes is accepted.
        /// </summary>
        private const int MAXIMUM_CUSTOM_AUDIO_FILESIZE = 5000000;
        #endregion

        #region FIELDS
        /// <summary>
        /// The caller's models; they stay untouched until save copies the working values into each
        /// of them, and the first one supplies the selected users and roles.
        /// </summary>
        private readonly IList<DrareDorSituationModel> _situations;

        private readonly IModalDialogService _modalDialogService;
        /// <summary>
        /// The constructor needs the injected player to be a MediaPlayerWrapper, because the `as`
        /// cast below yields null for any other type and the event wiring right after it
        /// dereferences the result.
        /// </summary>
        private readonly MediaPlayerWrapper _mediaPlayer;
        private readonly IGlobalWindowManager _globalWindowManager;

        private string _customAudioFile;
        private bool _isSaving;
        private bool _shouldAutoAck;
        private bool _allowSnooze;
        private bool _isCustomChimeSelected;
        private bool _isLoadingNotificationSettings;
        private bool _isRuleResponseMode;

        /// <summary>
        /// Clip bytes from the server or from the situation's stored binary; while set, preview
        /// plays these bytes instead of CustomAudioFile, and choosing a new file clears it.
        /// </summary>
        private ISerByteArray _audio;

        /// <summary>
        /// Auto-ack duration in display units; GetAutoAckValue multiplies it by the unit size to
        /// get seconds.
        /// </summary>
        private int _selectedTime;
        private TimeUnit _selectedTimeUnit;

        /// <summary>
        /// Lets a newer user fetch cancel one that is still running.
        /// </summary>
        private CancellationTokenSource _userLoadingCancellationRequest;
        private DrareDorSituationModel _situationNotificationModel;

        /// <summary>
        /// Caches passed to the constructor; when they are non-null the matching server fetch is
        /// skipped.
        /// </summary>
        private IList<DrareDorUserModel> _allUsers;
        private IList<DrareDorRoleModel> _allRoles;
        #endregion

        #region PROPERTIES

        public IAsyncCommand<ICloseable> SaveCommand { get; }

        public DrareDorSituationModel Situation
        {
            get { return _situationNotificationModel; }
            set { Set(ref _situationNotificationModel, value); }
        }

        public bool ShouldAutoAck
        {
            get { return _shouldAutoAck; }
            set { Set(ref _shouldAutoAck, value); }
        }

        public bool AllowSnooze
        {
            get { return _allowSnooze; }
            set { Set(ref _allowSnooze, value); }
        }

        public ObservableCollection<UserModelTagSelectorWrapper> AllUsers { get; }
        public ObservableCollection<UserModelTagSelectorWrapper> SelectedUsers { get; }
        public ObservableCollection<DrareDorRoleModel> AllRoles { get; }
        public ObservableCollection<DrareDorRoleModel> SelectedRoles { get; }
        /// <summary>
        /// Computed on read; the CollectionChanged handler raises its change notification when
        /// either selected collection changes.
        /// </summary>
        public bool AreAnyUsersOrRolesSelected => SelectedRoles.Any() || SelectedUsers.Any();

        public List<SelectionItem<TimeOption>> SnoozeOptions { get; }

        public bool IsCustomAudioPlaying
        {
            // True only while the position lies strictly between zero and the total length.
            // Because it is computed from the player, MediaPlayer_UpdateStatus has to raise its
            // notification.
            get { return _mediaPlayer.Position.TotalMilliseconds > 0 && _mediaPlayer.Position.TotalSeconds < _mediaPlayer.TotalSeconds; }
        }

        public bool IsSaving
        {
            get => _isSaving;
            set => Set(ref _isSaving, value);
        }

        public string CustomAudioFile
        {
            get { return _customAudioFile; }
            set { Set(ref _customAudioFile, value); }
        }

        public bool IsNoUserOrRoleSelectedErrorVisible
        {
            // The recipient error applies only when at least one notification kind (banner, sound
            // or acknowledgement) is on and no user or role is chosen; CanExecuteSaveCommand
            // blocks saving in that case.
            get { return (Situation.PopupBanner || Situation.AudibleNotify || Situation.AckNeeded) && !AreAnyUsersOrRolesSelected; }
        }

        public bool IsLoadingNotificationSettings
        {
            get { return _isLoadingNotificationSettings; }
            set { Set(ref _isLoadingNotificationSettings, value); }
        }

        public int SelectedTime
        {
            get { return _selectedTime; }
            set { Set(ref _selectedTime, value); }
        }

        public TimeUnit SelectedTimeUnit
        {
            get { return _selectedTimeUnit; }
            set { Set(ref _selectedTimeUnit, value); }
        }

        /// <summary>
        /// Set only by SetAutoAckValue, so it keeps the loaded (or default) seconds and does not
        /// follow later edits of SelectedTime.
        /// </summary>
        public int TotalSeconds { get; private set; }

        public bool IsStandardChimeSelected => !IsCustomChimeSelected;

        public bool IsCustomChimeSelected
        {
            get { return _isCustomChimeSelected; }
            set { Set(ref _isCustomChimeSelected, value); }
        }

        public bool IsRuleResponseMode
        {
            get { return _isRuleResponseMode; }
            set { Set(ref _isRuleResponseMode, value); }
        }

        /// <summary>
        /// Stays CANCEL unless ExecuteSaveCommand runs to its end.
        /// </summary>
        public SaveResponseType Response { get; set; } = SaveResponseType.CANCEL;

        public IAsyncCommand LoadedCommand { get; }
        public RelayCommand SelectAudioCommand { get; }
        public RelayCommand PlayCustomAudioCommand { get; }
        public RelayCommand PauseCustomAudioCommand { get; }

        private ISerenityClientService SerClient { get; }
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// The media player and modal dialog service are required. The user and role lists are
        /// optional caches; when null, they are fetched during Initialize.
        /// </summary>
        public NotificationSettingsViewModel(ISerenityClientService serClient, IGlobalWindowManager globalWindowManager, IList<DrareDorSituationModel> situations, IMediaPlayer mediaPlayer, IModalDialogService modalDialogService, IList<DrareDorUserModel> allUsers = null, IList<DrareDorRoleModel> allRoles = null)
        {
            SerClient = serClient;
            _modalDialogService = modalDialogService;
            _globalWindowManager = globalWindowManager;
            // A null or empty list is rejected, because the working copy is always built from at
            // least the first model.
            if (situations == null || !situations.Any())
            {
                throw new InvalidOperationException("One or more situations must be provided.");
            }
            _situations = situations;

            // With several models the working copy is a placeholder with an empty id and a count
            // label, and only values shared by all of them are merged in. With one model, the copy
            // constructor keeps edits off the original until save.
            if (_situations.Count() > 1)
            {
                Situation = new DrareDorSituationModel(string.Empty, string.Format(PhoenixStrings.MultipleItemsSelectedLabel, _situations.Count), "");
                InitializeSituationWithSelectedValues();
            }
            else Situation = new DrareDorSituationModel(_situations.First());

            // These three flags are reset from the ...Configured properties after the merge above,
            // so they override whatever the merge set.
            Situation.PopupBanner = Situation.IsPopupBannerConfigured;
            Situation.AckNeeded = Situation.IsAckNeededConfigured;
            Situation.AudibleNotify = Situation.IsAudibleNotifyConfigured;

            _mediaPlayer = mediaPlayer as MediaPlayerWrapper;
            // All three player events share one handler, which only refreshes
            // IsCustomAudioPlaying.
            _mediaPlayer.MediaOpened += MediaPlayer_UpdateStatus;
            _mediaPlayer.MediaEnded += MediaPlayer_UpdateStatus;
            _mediaPlayer.MediaFailed += MediaPlayer_UpdateStatus;

            _allUsers = allUsers;
            _allRoles = allRoles;

            SaveCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadedCommand);
            SelectAudioCommand = new RelayCommand(ExecuteSelectAudioCommand);
            PlayCustomAudioCommand = new RelayCommand(ExecutePlayCustomAudioCommand);
            PauseCustomAudioCommand = new RelayCommand(ExecutePauseCustomAudioCommand);

            AllUsers = new ObservableCollection<UserModelTagSelectorWrapper>();
            SelectedUsers = new ObservableCollection<UserModelTagSelectorWrapper>();
            AllRoles = new ObservableCollection<DrareDorRoleModel>();
            SelectedRoles = new ObservableCollection<DrareDorRoleModel>();
            SnoozeOptions = new List<SelectionItem<TimeOption>>();
            SelectedUsers.CollectionChanged += SelectedUsersOrRoles_CollectionChanged;
            SelectedRoles.CollectionChanged += SelectedUsersOrRoles_CollectionChanged;

            // Snooze is shown as on when at least one interval is stored.
            AllowSnooze = Situation.SnoozeIntervals?.Any() == true;
            // Must run before EnableSnoozeOptions, which marks items already in SnoozeOptions; the
            // auto-ack editor is then seeded from the working copy (for example -1 shows 5 Minutes
            // with auto-ack off).
            LoadTimeOptions();
            SetAutoAckValue(Situation.AutoAck);
            EnableSnoozeOptions(Situation.SnoozeIntervals);
        }

        /// <summary>
        /// Returns null whenever the standard chime is chosen, even if a clip is still held in
        /// _audio.
        /// </summary>
        internal ISerByteArray GetCustomAudio()
        {
            if (!IsCustomChimeSelected)
            {
                return null;
            }

            return _audio;
        }
        #endregion

        /// <summary>
        /// Bridges collection edits to the computed AreAnyUsersOrRolesSelected property.
        /// </summary>
        private void SelectedUsersOrRoles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(AreAnyUsersOrRolesSelected));
        }
        /// <summary>
        /// Runs the three loads at the same time. Any exception is logged at debug level and
        /// swallowed, and the loading flag is cleared in finally whether or not the loads succeed.
        /// </summary>
        public async Task Initialize()
        {
            try
            {
                IsLoadingNotificationSettings = true;
                await Task.WhenAll(LoadUsers(), LoadRoles(), LoadSoundOptions());
            }
            catch (Exception e)
            {
                Log.DebugException("Error occurred while loading notification settings.", e);
            }
            finally
            {
                IsLoadingNotificationSettings = false;
            }
        }

        /// <summary>
        /// Only the first model's users are used, so with several models the shown selection comes
        /// from that one.
        /// </summary>
        private IEnumerable<string> GetSelectedUsers()
        {
            return _situations.First().Users;
        }

        private IEnumerable<string> GetSelectedRoles()
        {
            return _situations.First().Roles;
        }

        /// <summary>
        /// Disabled while a save is running or while the recipient error applies.
        /// </summary>
        private bool CanExecuteSaveCommand(ICloseable window)
        {
            return !IsSaving && !IsNoUserOrRoleSelectedErrorVisible;
        }

        /// <summary>
        /// Converts the editor back to seconds; for example 2 Hours gives 2 * 3600 = 7200. An
        /// unknown unit returns -1, the same value save uses for a disabled auto-ack.
        /// </summary>
        private int GetAutoAckValue()
        {
            switch (SelectedTimeUnit)
            {
                case TimeUnit.Seconds:
                    return SelectedTime;
                case TimeUnit.Minutes:
                    return SelectedTime * TOTAL_SECONDS_IN_A_MINUTE;
                case TimeUnit.Hours:
                    return SelectedTime * TOTAL_SECONDS_IN_A_HOUR;
                case TimeUnit.Days:
                    return SelectedTime * TOTAL_SECONDS_IN_A_DAY;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Clears the list first so a repeat call does not add duplicates. EnableSnoozeOptions
        /// matches against this fixed set, and save reads the selected items from it.
        /// </summary>
        private void LoadTimeOptions()
        {
            SnoozeOptions.Clear();
            SnoozeOptions.Add(new SelectionItem<TimeOption>(new TimeOption(1, 0)));
            SnoozeOptions.Add(new SelectionItem<TimeOption>(new TimeOption(5, 0)));
            SnoozeOptions.Add(new SelectionItem<TimeOption>(new TimeOption(15, 0)));
            SnoozeOptions.Add(new SelectionItem<TimeOption>(new TimeOption(30, 0)));
            SnoozeOptions.Add(new SelectionItem<TimeOption>(new TimeOption(60, 0)));
        }

        /// <summary>
        /// With no cache, any earlier fetch still running is cancelled and a new token source is
        /// created. Users then arrive page by page through the callback, and internal-only users
        /// are skipped.
        /// </summary>
        private async Task LoadAvailableUsers()
        {
            if (_allUsers == null)
            {
                if (_userLoadingCancellationRequest != null && !_userLoadingCancellationRequest.IsCancellationRequested)
                {
                    _userLoadingCancellationRequest.Cancel(true);
                    _userLoadingCancellationRequest.Dispose();
                }

                _userLoadingCancellationRequest = new CancellationTokenSource();
                var token = _userLoadingCancellationRequest.Token;

                _allUsers = new List<DrareDorUserModel>();
                await SerClient.GetUsersAsync(page =>
                {
                    foreach (var user in page)
                    {
                        if (!user.IsInternalOnlyUser)
                            _allUsers.Add(user); 
                    }

                    // When cancellation is seen during a page, the cache is dropped so the partial
                    // list is not copied into AllUsers below.
                    if (token.IsCancellationRequested)
                    {
                        _allUsers = null;
                    }
                }, token);
            }

            // Rebuilds the bound list from the cache, wrapping each user for the tag selector.
            if (_allUsers != null)
            {
                AllUsers.Clear();

                foreach (var user in _allUsers)
                {
                    AllUsers.Add(user.WrapForTagSelector());
                }
            }
        }

        /// <summary>
        /// Waits for the available users first, because selection is matched by Id against the
        /// wrappers in AllUsers.
        /// </summary>
        private async Task LoadUsers()
        {
            await LoadAvailableUsers();
            var userIds = GetSelectedUsers();
            foreach (var u in AllUsers.Where(u => userIds.Contains(u.Id)))
            {
                SelectedUsers.Add(u);
            }
        }

        /// <summary>
        /// Fetches roles only when no cache was given, then rebuilds AllRoles and selects the roles
        /// whose Id appears in the first model's role list.
        /// </summary>
        private async Task LoadRoles()
        {
            if (_allRoles == null)
            {
                _allRoles = await SerClient.GetRolesAsync(true);
            }

            if (_allRoles != null)
            {
                AllRoles.Clear();
                _allRoles.ForEach(r =>
                {
                    AllRoles.Add(r);
                });
            }
            var roleIds = GetSelectedRoles();
            foreach (var r in AllRoles.Where(r => roleIds.Contains(r.Id)))
            {
                SelectedRoles.Add(r);
            }
        }

        /// <summary>
        /// In rule-response mode, for a new situation or one with a stored location or binary, the
        /// local values are used and nothing is fetched. In that case custom is selected when
        /// either value is set, and a new situation with neither falls back to the standard chime.
        /// </summary>
        private async Task LoadSoundOptions()
        {
            if (IsRuleResponseMode &&
                (Situation.IsNewSituation || Situation.CustomAudioFileLocation != null || Situation.CustomAudioBinary != null))
            {
                CustomAudioFile = Situation.CustomAudioFileLocation;
                _audio = Situation.CustomAudioBinary;
                IsCustomChimeSelected = _audio != null || CustomAudioFile != null;
            }
            else
            {
                // In every other case the server is asked for the situation's clip; a returned
                // clip selects custom and shows a label in place of a file path.
                _audio = await SerClient.SituationAudioClip(Situation);

                if (_audio != null)
                {
                    IsCustomChimeSelected = true;
                    CustomAudioFile = PhoenixStrings.ServerAudioFileLabel;
                }
                else
                    IsCustomChimeSelected = false;
            }
        }

        /// <summary>
        /// In rule-response mode, Loaded does not load anything; Initialize is public so it can be
        /// run directly.
        /// </summary>
        private async Task ExecuteLoadedCommand()
        {
            if (!IsRuleResponseMode)
                await Initialize();
        }

        /// <summary>
        /// Offers a fixed set of audio extensions; nothing changes if the dialog is cancelled.
        /// </summary>
        private void ExecuteSelectAudioCommand()
        {
            var fileDialog = new OpenFileDialog();
            fileDialog.DefaultExt = ".mp3";
            fileDialog.Filter = "MP3 (*.mp3)|*.mp3|AACP (*.aacp)|*.aacp|AAC (*.aac)|*.aac|GPP (*.gpp)|*.gpp|GPP2 (*.gpp2)|*.gpp2|MP4 (*.mp4)|*.mp4|MP4A (*.mp4a)|*.mp4a|MP4G (*.mp4g)|*.mp4g|MPA (*.mpa)|*.mpa|MPEG (*.mpeg)|*.mpeg|WAV (*.wav)|*.wav|WAX (*.wax)|*.wax|WMA (*.wma)|*.wma";

            var result = _modalDialogService.ShowModalDialog(fileDialog);
            if (result.HasValue && result.Value)
            {
                CustomAudioFile = fileDialog.FileName;

                // Playback stops before the new file is checked, so the old sound does not keep
                // playing.
                ExecutePauseCustomAudioCommand();

                if (!string.IsNullOrWhiteSpace(CustomAudioFile) && File.Exists(CustomAudioFile))
                {
                    var fileinfo = new FileInfo(CustomAudioFile);
                    // An oversized file clears the chosen path and shows an error.
                    if (MAXIMUM_CUSTOM_AUDIO_FILESIZE < fileinfo.Length)
                    {
                        CustomAudioFile = null;

                        _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(PhoenixStrings.CustomAudioFileSizeErrorTitle, PhoenixStrings.CustomAudioFileSizeError));
                    }
                }

                // The held clip is dropped after any confirmed choice, even a rejected one, so
                // preview and save use the newly chosen file instead of the earlier clip.
                if (_audio != null)
                {
                    _audio = null;
                }
            }
        }

        /// <summary>
        /// Stops and closes the player, then refreshes the playing flag.
        /// </summary>
        private void ExecutePauseCustomAudioCommand()
        {
            _mediaPlayer.StopFromUI();
            _mediaPlayer.CloseFromUI();
            MediaPlayer_UpdateStatus(this, EventArgs.Empty);
        }

        /// <summary>
        /// Plays the held clip bytes first, taking the extension from the clip's content type;
        /// otherwise it reads the chosen file. A read failure is only logged, so nothing plays.
        /// </summary>
        private async void ExecutePlayCustomAudioCommand()
        {
            byte[] binary = null;
            string fileExtension = string.Empty;

            if (_audio != null)
            {
                binary = _audio.Bytes;
                fileExtension = AudioHelper.ContentTypeToFileExtension(_audio.ContentType);
            }
            else if (!string.IsNullOrWhiteSpace(CustomAudioFile) && File.Exists(CustomAudioFile))
            {
                try
                {
                    binary = File.ReadAllBytes(CustomAudioFile);
                    fileExtension = Path.GetExtension(CustomAudioFile);
                }
                catch (Exception e)
                {
                    Log.WarnException("Threw while attempting to read custom sound", e);
                }
            }

            // Nothing plays when neither a binary nor a readable existing file with an extension
            // is available.
            if (binary != null && !string.IsNullOrWhiteSpace(fileExtension))
            {
                try
                {
                    // The temp file name is fixed apart from the extension, so each preview
                    // overwrites the previous one.
                    var tempFilePath = Path.Combine(Path.GetTempPath(), "DranetiaToolboxAudio" + fileExtension);

                    // The player is closed before the earlier copy, which it may still have open,
                    // is deleted and rewritten.
                    _mediaPlayer.StopFromUI();
                    _mediaPlayer.CloseFromUI();

                    if (File.Exists(tempFilePath))
                        File.Delete(tempFilePath);

                    File.WriteAllBytes(tempFilePath, binary);

                    var uri = new Uri(tempFilePath);
                    await _mediaPlayer.OpenFromUIAsync(uri);
                    _mediaPlayer.PlayFromUI();
                }
                catch (Exception e)
                {
                    Log.WarnException("Threw while attempting to play custom sound", e);
                }
            }

            MediaPlayer_UpdateStatus(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the final values on the working copy, copies them into every model, and outside
        /// rule-response mode sends each model to the server.
        /// </summary>
        private async Task ExecuteSaveCommand(ICloseable window)
        {
            IsSaving = true;

            // Auto-ack is kept only when it is enabled and a banner or acknowledgement is on; for
            // example 10 Minutes gives 600, and anything else gives -1.
            Situation.AutoAck = ShouldAutoAck && (Situation.PopupBanner || Situation.AckNeeded) ? GetAutoAckValue() : -1;

            // Stores the seconds of each ticked option, or an empty list when snooze is off.
            Situation.SnoozeIntervals =
             AllowSnooze ? SnoozeOptions.Where(so => so.IsSelected).Select(si => (int)si.Element.TotalSeconds).ToList() : new List<int>();


            if (Situation.AudibleNotify)
            {
                // The server clip label is a display value, not a path, so it is stored as null,
                // as it is for the standard chime.
                Situation.CustomAudioFileLocation = IsStandardChimeSelected || CustomAudioFile == PhoenixStrings.ServerAudioFileLabel ? null : CustomAudioFile;
            }
            else
            {
                Situation.CustomAudioFileLocation = null;
                // Without sound, the loop delay and play count go back to 0 and 1.
                Situation.AudibleLoopDelay = 0;
                Situation.AudiblePlayCount = 1;
            }

            foreach (var situation in _situations)
            {
                situation.AckNeeded = Situation.AckNeeded;
                situation.AudibleLoopDelay = Situation.AudibleLoopDelay;
                situation.AudibleNotify = Situation.AudibleNotify;
                situation.AudiblePlayCount = Situation.AudiblePlayCount;
                situation.AutoAck = Situation.AutoAck;
                situation.ExpandBanner = Situation.ExpandBanner;
                situation.PopupBanner = Situation.PopupBanner;
                // Notify is derived rather than copied: it is on when any of the three
                // notification kinds is on.
                situation.Notify = Situation.PopupBanner || Situation.AudibleNotify || Situation.AckNeeded;
                situation.SnoozeIntervals = Situation.SnoozeIntervals;
                situation.CustomAudioFileLocation = Situation.CustomAudioFileLocation;
                // Each model gets its own new user and role id lists, while the snooze list
                // instance above is shared by all of them.
                situation.Users = SelectedUsers.Select(u => u.Id).ToList();
                situation.Roles = SelectedRoles.Select(r => r.Id).ToList();
                // Log can only be turned on here, never off.
                situation.Log = situation.Log || Situation.AckNeeded;

                if (!IsRuleResponseMode)
                {
                    await SerClient.SaveNotificationPreferences(situation);
                    await SerClient.EditSituation(situation);

                    if (Situation.AudibleNotify)
                    {
                        if (IsStandardChimeSelected)
                        {
                            await SerClient.DeleteAudioAsync(situation);
                        }
                        else if (IsCustomChimeSelected && File.Exists(CustomAudioFile))
                        {
                            await SerClient.SetAudioAsync(situation, CustomAudioFile);
                        }
                    }
                }
            }

            IsSaving = false;
            Response = SaveResponseType.SAVED;
            window?.Close();
        }

        /// <summary>
        /// Splits seconds into the largest whole unit. For example, 7200 gives 2 Hours, 300 gives 5
        /// Minutes, and 90 gives 90 Seconds. 0 divides evenly by a day, giving 0 Days with auto-ack
        /// still on, because only negative values turn it off.
        /// </summary>
        private void SetAutoAckValue(int autoAck)
        {
            TotalSeconds = autoAck == -1 ? DEFAULT_AUTO_ACK_VALUE : autoAck;

            if (TotalSeconds % TOTAL_SECONDS_IN_A_DAY == 0)
            {
                SelectedTime = TotalSeconds / TOTAL_SECONDS_IN_A_DAY;
                SelectedTimeUnit = TimeUnit.Days;
            }
            else if (TotalSeconds % TOTAL_SECONDS_IN_A_HOUR == 0)
            {
                SelectedTime = TotalSeconds / TOTAL_SECONDS_IN_A_HOUR;
                SelectedTimeUnit = TimeUnit.Hours;
            }
            else if (TotalSeconds % TOTAL_SECONDS_IN_A_MINUTE == 0)
            {
                SelectedTime = TotalSeconds / TOTAL_SECONDS_IN_A_MINUTE;
                SelectedTimeUnit = TimeUnit.Minutes;
            }
            else
            {
                SelectedTime = TotalSeconds;
                SelectedTimeUnit = TimeUnit.Seconds;
            }

            ShouldAutoAck = autoAck >= 0;
        }

        /// <summary>
        /// A null list unticks every option. Otherwise, all options are unticked first and then the
        /// ones whose seconds appear in Situation.SnoozeIntervals are ticked; an interval of 300
        /// ticks the option whose TotalSeconds is 300.
        /// </summary>
        private void EnableSnoozeOptions(IList<int> options)
        {
            if (options == null)
            {
                SnoozeOptions.ForEach(so => so.IsSelected = false);
            }
            else
            {
                EnableSnoozeOptions(null);
                SnoozeOptions.Where(so => Situation.SnoozeIntervals.Any(si => si == so.Element.TotalSeconds)).ToList().ForEach(so => so.IsSelected = true);
            }
        }

        /// <summary>
        /// Raises the notification after a 100 ms pause, because IsCustomAudioPlaying is computed
        /// from the player's Position when read.
        /// </summary>
        private async void MediaPlayer_UpdateStatus(object sender, EventArgs e)
        {
            await Task.Delay(100);
            NotifyPropertyChanged("IsCustomAudioPlaying");
        }

        /// <summary>
        /// Each value is copied only when every model agrees with the first. For example, AckNeeded
        /// of true, true and false leaves the placeholder's own value in place.
        /// </summary>
        private void InitializeSituationWithSelectedValues()
        {
            var exampleSituation = _situations.First();
            if (_situations.All(situation => situation.AckNeeded == exampleSituation.AckNeeded))
            {
                Situation.AckNeeded = exampleSituation.AckNeeded;
            }
            if (_situations.All(situation => situation.AudibleLoopDelay == exampleSituation.AudibleLoopDelay))
            {
                Situation.AudibleLoopDelay = exampleSituation.AudibleLoopDelay;
            }
            if (_situations.All(situation => situation.AudibleNotify == exampleSituation.AudibleNotify))
            {
                Situation.AudibleNotify = exampleSituation.AudibleNotify;
            }
            if (_situations.All(situation => situation.AudiblePlayCount == exampleSituation.AudiblePlayCount))
            {
                Situation.AudiblePlayCount = exampleSituation.AudiblePlayCount;
            }
            if (_situations.All(situation => situation.AutoAck == exampleSituation.AutoAck))
            {
                Situation.AutoAck = exampleSituation.AutoAck;
                // ShouldAutoAck is set alongside AutoAck, so a shared -1 shows auto-ack as off.
                ShouldAutoAck = exampleSituation.AutoAck >= 0;
            }
            if (_situations.All(situation => situation.ExpandBanner == exampleSituation.ExpandBanner))
            {
                Situation.ExpandBanner = exampleSituation.ExpandBanner;
            }
            if (_situations.All(situation => situation.PopupBanner == exampleSituation.PopupBanner))
            {
                Situation.PopupBanner = exampleSituation.PopupBanner;
            }
            if (_situations.All(situation => situation.Notify == exampleSituation.Notify))
            {
                Situation.Notify = exampleSituation.Notify;
            }
            if (_situations.All(situation => situation.SourceDeviceId == exampleSituation.SourceDeviceId))
            {
                Situation.SourceDeviceId = exampleSituation.SourceDeviceId;
            }

            var snoozeIntervals = _situations.FirstOrDefault(situation => situation.SnoozeIntervals != null)?.SnoozeIntervals;
            // A situation whose SnoozeIntervals is null counts as differing. When the lists differ
            // in content or order, the combined model keeps whatever snooze intervals the model
            // constructor gave it.
            if (snoozeIntervals != null && _situations.All(situation => situation.SnoozeIntervals != null && snoozeIntervals.SequenceEqual(situation.SnoozeIntervals)))
            {
                Situation.SnoozeIntervals = snoozeIntervals;
            }
        }
    }
}
