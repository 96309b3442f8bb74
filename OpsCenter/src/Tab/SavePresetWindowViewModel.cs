/*
 * Backs the dialog that saves either the current tab or the whole workspace as a named preset with
 * an optional keyboard shortcut. Changing the type, name, shortcut or global and collaborative
 * flags reruns ValidateUI, which shows at most one advisory warning per run; of all the checks,
 * only a blank name actually stops a save. The save command either sends a workspace-saving
 * message or sets the tab's mode and saves it through the workspace manager, and then locks the
 * dialog. Completion arrives as a TabSavedMessage or NewWorkspaceSavedMessage, which shows a
 * confirmation and starts a three-second timer that closes the window. Cleanup detaches the timer
 * and the messenger registrations.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.TrafficXpertTab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dranetia.Phoenix.UI.Tab
{
    public class SavePresetWindowViewModel : SeViewModelBase
    {
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IMessenger _messenger;
        private readonly Phoenix.Shared.Util.ISecurityManager _securityManager;
        private readonly ILoginManager _loginManager;
        private readonly TabViewModelBase _tabViewModel;
        /// <summary>
        /// One-shot delay between showing the save confirmation and closing the window; each tick
        /// stops it first, and Cleanup sets it to null.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        private bool _saveAsCollabTab;
        private bool _isSaveInProgress;
        /// <summary>
        /// Set when a save starts and never cleared, so each dialog instance performs at most one
        /// save even if the command is invoked again.
        /// </summary>
        private bool _doneOnce;

        /// <summary>
        /// The first entry becomes the initial selection and is what ValidateUI treats as the tab
        /// branch; Tab is removed for monitor wall tabs, which leaves Workspace first.
        /// </summary>
        private ObservableCollection<string> _types = new ObservableCollection<string>
        {
            PhoenixStrings.Tab,
            PhoenixStrings.Workspace
        };

        /// <summary>
        /// Starts enabled; any name change re-enables it, and LockAfterSaveStarted disables it.
        /// </summary>
        private bool _isSaveButtonEnabled = true;
        private bool _saveAsGlobalView;
        private string _selectedType;
        private string _name;
        private ObservableCollection<string> _shortcuts;
        private string _selectedShortcut;
        private bool _isCollabTabCheckBoxVisible;
        private bool _isWarningVisible;
        private string _warningText;
        private bool _isSaveConfirmationVisible;

        public SavePresetWindowViewModel(TabViewModelBase tabViewModel, IKeyboardShortcutManager keyboardShortcutManager,
            IWorkspaceManager workspaceManager, IGlobalWindowManager globalWindowManager, IMessenger messenger, Phoenix.Shared.Util.ISecurityManager securityManager, ILoginManager loginManger)
        {
            _keyboardShortcutManager = keyboardShortcutManager;
            _workspaceManager = workspaceManager;
            _tabViewModel = tabViewModel;
            _globalWindowManager = globalWindowManager;
            _securityManager = securityManager;
            _messenger = messenger;
            _loginManager = loginManger;

            // The CanExecute predicates are re-queried only through RaiseCanExecuteChanged in the
            // IsSaveButtonEnabled and IsSaveInProgress setters.
            SavePresetCommand = new RelayCommand(ExecuteSavePresetCommand, CanExecuteSavePresetCommand);
            CancelPresetCommand = new RelayCommand(ExecuteCancelPresetCommand, CanExecuteCancelPresetCommand);

            // Both handlers lead to OnSaveSucceeded and ignore the message contents.
            _messenger.Register<TabSavedMessage>(this, ReceiveTabSavedMessage);
            _messenger.Register<NewWorkspaceSavedMessage>(this, ReceiveWorkspaceSavedMessage);

            // Fills the type, shortcut list, default name and initial warning through the same
            // setters the view uses.
            SetPredefinedValues();

            // 3000 ms, i.e. three seconds; the timer is started only in OnSaveSucceeded.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 3000);
            timer.Tick += OnTimerEvent;
        }

        public RelayCommand SavePresetCommand { get; private set; }

        public RelayCommand CancelPresetCommand { get; private set; }

        public ObservableCollection<string> Types
        {
            get { return _types; }
            set { Set(ref _types, value, false, "Types"); }
        }

        public bool SaveAsGlobalView
        {
            get { return _saveAsGlobalView; }
            set
            {
                _saveAsGlobalView = value;
                // Clearing global view also clears the collaborative flag. The two setters don't
                // loop, because setting collab to false never touches global view.
                if (!_saveAsGlobalView)
                {
                    SaveAsCollabTab = false;
                }
                NotifyPropertyChanged("SaveAsGlobalView");
                ValidateUI();
            }
        }

        public bool SaveAsCollabTab
        {
            get { return _saveAsCollabTab; }
            set
            {
                // Ignored unless Tab is selected, so the collaborative flag can't be changed while
                // Workspace is selected.
                if (SelectedType != PhoenixStrings.Tab)
                {
                    return;
                }

                _saveAsCollabTab = value;
                if (_saveAsCollabTab)
                {
                    // Turning collaboration on forces global view on as well.
                    SaveAsGlobalView = true;
                }
                ValidateUI();
                NotifyPropertyChanged("SaveAsCollabTab");
                NotifyPropertyChanged("SaveAsGlobalView");
            }
        }

        public string SelectedType
        {
            get { return _selectedType; }
            set
            {
                // Reselecting the same type does nothing, so a typed name isn't overwritten by
                // RefreshName.
                if (_selectedType == value)
                {
                    return;
                }

                _selectedType = value;
                NotifyPropertyChanged("SelectedType");

                // Display "Save as collab tab" option based on tab type and selection
                if (_tabViewModel.TabDefinition.TabType == TabType.Investigation)
                {
                    // Hide the option when the selected type is a tab
                    if ((SelectedType != PhoenixStrings.Workspace || !CheckManageViewsPermission) && SelectedType == PhoenixStrings.Tab)
                    {
                        // For investigation tabs this hides the checkbox whenever Tab is selected;
                        // choosing Workspace leaves its previous visibility.
                        IsCollabTabCheckBoxVisible = false;
                    }
                }
                else if (_tabViewModel.TabDefinition.TabType == TabType.Prime)
                {
                    // Only visible for non-sequence tabs saved as tabs when the user has the manage views permission
                    if (CheckManageViewsPermission)
                    {
                        // Without the permission the visibility is left as it was, and tab types
                        // other than investigation and Prime never change it here.
                        IsCollabTabCheckBoxVisible = !(_tabViewModel.TabDefinition.TabMode is SequenceTabModeModel) &&
                                                     _selectedType == PhoenixStrings.Tab;
                    }
                }

                // Overwrites any typed name with a generated one, e.g. "Workspace 1" while the
                // placeholder shortcut is selected; it does nothing before the shortcut list
                // exists.
                RefreshName();
                ValidateUI();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // Set returns false for an unchanged value, so re-setting the same name neither
                // re-enables saving nor revalidates.
                if (Set(ref _name, value, false, "Name"))
                {
                    // Any edit re-enables the button, but once a save has started _doneOnce still
                    // keeps the command disabled.
                    IsSaveButtonEnabled = true;
                    ValidateUI();
                }
            }
        }

        public ObservableCollection<string> Shortcuts
        {
            get { return _shortcuts; }
            set { Set(ref _shortcuts, value, false, "Shortcuts"); }
        }

        public string SelectedShortcut
        {
            get { return _selectedShortcut; }
            set
            {
                if (Set(ref _selectedShortcut, value, false, "SelectedShortcut"))
                {
                    ValidateUI();
                }
            }
        }

        public bool CheckManageViewsPermission
        {
            // Read live from the security manager on every access, not cached.
            get { return _securityManager.SerSystem.HasManageViewsPermission; }
        }

        // If multiple sites are configured don't show global view option
        public bool IsGlobalViewCheckBoxVisible
        {
            get { return !_loginManager.ConfigurationModel.UseMultipleSites; }
        }

        public bool IsCollabTabCheckBoxVisible
        {
            get { return _isCollabTabCheckBoxVisible; }
            set { Set(ref _isCollabTabCheckBoxVisible, value, false, "IsCollabTabCheckBoxVisible"); }
        }

        public bool IsSaveButtonEnabled
        {
            get { return _isSaveButtonEnabled; }
            set
            {
                // CanExecuteSavePresetCommand reads this value, so the command is told to re-query
                // it.
                if (Set(ref _isSaveButtonEnabled, value, false, "IsSaveButtonEnabled"))
                {
                    SavePresetCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsWarningVisible
        {
            get { return _isWarningVisible; }
            set { Set(ref _isWarningVisible, value, false, "IsWarningVisible"); }
        }

        public string WarningText
        {
            get { return _warningText; }
            set { Set(ref _warningText, value, false, "WarningText"); }
        }

        public bool IsSaveConfirmationVisible
        {
            get { return _isSaveConfirmationVisible; }
            set
            {
                if (Set(ref _isSaveConfirmationVisible, value, false, "IsSaveConfirmationVisible"))
                {
                    // IsButtonsVisible is derived from this value and has no setter, so it is
                    // notified here.
                    NotifyPropertyChanged("IsButtonsVisible");
                }
            }
        }

        public bool IsButtonsVisible
        {
            get { return !IsSaveConfirmationVisible; }
        }

        public bool IsSaveInProgress
        {
            get { return _isSaveInProgress; }
            set
            {
                if (Set(ref _isSaveInProgress, value, false, "IsSaveInProgress"))
                {
                    // Both commands' CanExecute read this flag, so Cancel is disabled along with
                    // Save while a save runs.
                    CancelPresetCommand.RaiseCanExecuteChanged();
                    SavePresetCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #region Methods

        private void SetPredefinedValues()
        {
            // Monitor wall tabs are offered only the Workspace option.
            if (_tabViewModel is MonitorWallTabViewModel)
            {
                _types.Remove(PhoenixStrings.Tab);
            }

            // Shortcuts is still null here, so the setter's RefreshName does nothing and its
            // ValidateUI shows the empty-name warning until the name is generated below.
            SelectedType = Types[0];

            if (SelectedType == PhoenixStrings.Tab)
            {
                if (_tabViewModel.TabDefinition.TabType == TabType.Prime)
                {
                    IsCollabTabCheckBoxVisible = CheckManageViewsPermission &&
                                                 !(_tabViewModel.TabDefinition.TabMode is SequenceTabModeModel);
                }
            }

            ObservableCollection<string> shortcutsList = _keyboardShortcutManager.GetKeyboardShortcutsForTabsAndWorkspaces().ToObservableCollection();
            // The placeholder goes first, so index 0 means no shortcut; ExecuteSavePresetCommand
            // maps it to null and RefreshName numbers it 1.
            shortcutsList.AddHead(PhoenixStrings.ShortcutComboBoxDefaultText);
            Shortcuts = shortcutsList;
            SelectedShortcut = Shortcuts[0];
            RefreshName();
            ValidateUI();
        }

        /// <summary>
        /// Scans in display order, including the placeholder at index 0, and returns the first
        /// entry the shortcut manager reports as unused. It returns an empty string when the list
        /// is null or empty or every entry is used; ValidateUI warns on that empty result.
        /// </summary>
        private string GetFirstAvailableShortcut()
        {
            if (Shortcuts != null && Shortcuts.Count > 0)
            {
                foreach (var shortcut in Shortcuts)
                {
                    if (!_keyboardShortcutManager.IsUsed(shortcut))
                    {
                        return shortcut;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Called from the SelectedType setter and SetPredefinedValues, not when the shortcut
        /// changes, and only once type and shortcut are both known.
        /// </summary>
        private void RefreshName()
        {
            if (Shortcuts != null && SelectedShortcut != null && !string.IsNullOrEmpty(SelectedType))
            {
                // A 1-based list position: with the placeholder at index 0 and the entry at index
                // 3 selected, Tab gives "Tab 4".
                int number = Shortcuts.IndexOf(SelectedShortcut) + 1;
                Name = string.Format("{0} {1}", SelectedType, number);
                // Raised even when Set found the generated name unchanged.
                NotifyPropertyChanged("Name");
            }
        }

        #endregion

        #region SavePresetCommand

        private bool CanExecuteSavePresetCommand()
        {
            // All three must hold: the button is enabled, no save has been started, and none is in
            // progress.
            return IsSaveButtonEnabled && !_doneOnce && !IsSaveInProgress;
        }

        private async void ExecuteSavePresetCommand()
        {
            // Returns at once after a save has started, regardless of CanExecute.
            if (_doneOnce)
            {
                return;
            }

            // Only a blank name stops the save; duplicate-name and shortcut warnings from
            // ValidateUI are shown but do not block it.
            if (ValidateOnSave())
            {
                string owner = "";
                string shortcut = SelectedShortcut.Equals(PhoenixStrings.ShortcutComboBoxDefaultText) ? null : SelectedShortcut;

                // The owner is null for a global workspace. Otherwise it is the user's UPN,
                // falling back to the user name, and it stays an empty string if both are empty.
                if (SelectedType == PhoenixStrings.Workspace)
                {
                    if (SaveAsGlobalView)
                    {
                        owner = null;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_workspaceManager.CurrentUser.UPN))
                        {
                            owner = _workspaceManager.CurrentUser.UPN;
                        }
                        else if (!string.IsNullOrEmpty(_workspaceManager.CurrentUser.Name))
                        {
                            owner = _workspaceManager.CurrentUser.Name;
                        }
                    }

                    // This dialog learns that the save finished only through
                    // NewWorkspaceSavedMessage.
                    _messenger.Send(new NewWorkspaceSavingMessage(Name, owner, shortcut, SaveAsGlobalView));
                    LockAfterSaveStarted();
                }
                else if (SelectedType == PhoenixStrings.Tab)
                {
                    // The flags are written onto the tab definition itself before its mode is
                    // changed and it is saved.
                    _tabViewModel.TabDefinition.IsCollaborative = SaveAsCollabTab;
                    _tabViewModel.TabDefinition.SaveAsGlobalTab = SaveAsGlobalView;

                    // A collaborative save always uses the collab mode. Otherwise investigation
                    // and TrafficXpert tabs get their own mode types, and any other tab gets the
                    // normal mode unless it is currently in sequence mode, in which case null is
                    // passed.
                    Type tabModeType = null;
                    if (SaveAsCollabTab)
                    {
                        tabModeType = typeof(CollabTabModeModel);
                    }
                    else
                    {
                        switch (_tabViewModel.TabDefinition.TabType)
                        {
                            case TabType.Investigation:
                                tabModeType = typeof(InvestigationTabModeModel);
                                break;
                            case TabType.TrafficXpert:
                                tabModeType = typeof(TrafficXpertTabModeModel);
                                break;
                            default:
                                if (_tabViewModel.TabDefinition.TabMode is SequenceTabModeModel)
                                {
                                    tabModeType = null;
                                }
                                else
                                {
                                    tabModeType = typeof(NormalTabModeModel);
                                }

                                break;
                        }
                    }

                    // Locked before the first await, so the command stays disabled while the mode
                    // change and save run; completion returns as a TabSavedMessage.
                    LockAfterSaveStarted();
                    // The mode change completes before the save starts.
                    await _tabViewModel.TabDefinition.SetTabModeAsync(tabModeType);
                    await _workspaceManager.SaveTabAsync(_tabViewModel, Name, null, shortcut, SaveAsGlobalView,
                        SaveAsCollabTab);
                }
            }
        }

        /// <summary>
        /// Locks the dialog once a save has started. Failed validation leaves the dialog usable.
        /// </summary>
        private void LockAfterSaveStarted()
        {
            _doneOnce = true;
            IsSaveInProgress = true;
            IsSaveButtonEnabled = false;
        }

        /// <summary>
        /// Same blank-name test as ValidateUI: null, empty and whitespace-only names (for example "
        /// ", which trims to "") fail and show the empty-name warning, and nothing else is checked.
        /// </summary>
        private bool ValidateOnSave()
        {
            bool isValid = true;
            string name = string.Empty;

            if (!string.IsNullOrEmpty(Name))
            {
                name = Name.Trim();
            }

            if (string.IsNullOrEmpty(name))
            {
                WarningText = PhoenixStrings.NameEmptyFieldValidation;
                IsWarningVisible = true;
                isValid = false;
                return isValid;
            }

            return isValid;
        }

        /// <summary>
        /// Rebuilds the single advisory warning from scratch. It clears it, then checks in order
        /// for a blank name, a name already used by a tab definition, no free shortcut while the
        /// placeholder is selected, and a shortcut already in use, stopping at the first hit.
        /// </summary>
        private void ValidateUI()
        {
            IsWarningVisible = false;
            string name = string.Empty;

            if (!string.IsNullOrEmpty(Name))
            {
                name = Name.Trim();
            }

            if (string.IsNullOrEmpty(name))
            {
                WarningText = PhoenixStrings.NameEmptyFieldValidation;
                IsWarningVisible = true;
                return;
            }
            else if (SelectedType == Types[0])
            {
                //Check tab names
                if (_workspaceManager != null && _workspaceManager.TabDefinitions != null)
                {
                    // Case-insensitive match of the trimmed name, so "Tab 1" collides with an
                    // existing "tab 1".
                    if (_workspaceManager.TabDefinitions.Where(
                                i => !string.IsNullOrEmpty(i.Name) && i.Name.ToLower() == name.ToLower()).Count() > 0)
                    {
                        WarningText = PhoenixStrings.SavePresetWindowExistingTabNameWarning;
                        IsWarningVisible = true;
                        return;
                    }
                }
            }
            else
            {
                if (_workspaceManager != null && _workspaceManager.TabDefinitions != null)
                {
                    // Searches the same tab definition names as the branch above and differs only
                    // in the warning text.
                    if (_workspaceManager.TabDefinitions.Where(
                                i => !string.IsNullOrEmpty(i.Name) && i.Name.ToLower() == name.ToLower()).Count() > 0)
                    {
                        WarningText = PhoenixStrings.SavePresetWindowExistingWorkspaceNameWarning;
                        IsWarningVisible = true;
                        return ;
                    }
                }
            }

            string firstAvailable = GetFirstAvailableShortcut();

            // Warns only when no shortcut is chosen and the scan found none free.
            if (PhoenixStrings.ShortcutComboBoxDefaultText.Equals(SelectedShortcut)
                && string.IsNullOrEmpty(firstAvailable))
            {
                WarningText = PhoenixStrings.SavePresetWindowNoAvailableShortcutWarning;
                IsWarningVisible = true;
                return ;
            }
            
            // Also runs for the placeholder, using the global flag, the current user's UPN,
            // Guid.Empty and the All search option.
            if (_workspaceManager.IsKeyboardShortcutInUse(SelectedShortcut, SaveAsGlobalView, Guid.Empty, _workspaceManager.CurrentUser.UPN, KeyboardShortcutSearchOptions.All))
            {
                WarningText = PhoenixStrings.SavePresetWindowOverwriteShortcutWarning;
                IsWarningVisible = true;
                return;
            }
        }

        #endregion

        #region Cancel

        private bool CanExecuteCancelPresetCommand()
        {
            return !IsSaveInProgress;
        }

        private async void ExecuteCancelPresetCommand()
        {
            await CloseSavePresetWindow();
        }

        #endregion

        #region Events

        private void ReceiveTabSavedMessage(TabSavedMessage obj)
        {
            OnSaveSucceeded();
        }

        private void ReceiveWorkspaceSavedMessage(NewWorkspaceSavedMessage obj)
        {
            OnSaveSucceeded();
        }

        /// <summary>
        /// Ends the in-progress state, which re-enables Cancel, replaces the buttons with the
        /// confirmation and starts the auto-close countdown; Save stays disabled because _doneOnce
        /// remains set.
        /// </summary>
        private void OnSaveSucceeded()
        {
            IsSaveInProgress = false;
            IsWarningVisible = false;
            IsSaveConfirmationVisible = true;

            timer.Start();
        }

        private async void OnTimerEvent(object sender, EventArgs e)
        {
            // DispatcherTimer repeats until stopped, so it is stopped before closing to fire only
            // once.
            timer.Stop();
            await CloseSavePresetWindow();
        }

        private async Task CloseSavePresetWindow()
        {
            // Stops a pending auto-close so that cancelling during the confirmation doesn't lead
            // to a second close.
            timer.Stop();
            await _globalWindowManager.CloseOpenedWindows<SavePresetWindow>(true);
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Stops and detaches the timer and drops both messenger registrations, so a later tick or
        /// saved message no longer reaches this instance; timer is null afterwards.
        /// </summary>
        public override void Cleanup()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= OnTimerEvent;
                timer = null;
            }

            _messenger.Unregister<TabSavedMessage>(this);
            _messenger.Unregister<NewWorkspaceSavedMessage>(this);
            base.Cleanup();
        }

        #endregion
    }
}
