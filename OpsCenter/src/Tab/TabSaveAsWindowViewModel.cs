/*
 * Backs the dialog that saves a tab. In SaveAs mode it stores an open tab view as a saved tab; in
 * Edit mode it changes an existing tab definition. The constructors pick the mode, then
 * SetPredefinedValues fills in the name, the shortcut list and the checkbox states. Every change
 * to the name, the shortcut or the global/collab flags reruns ValidateUI, which refreshes warning
 * and error text but does not block saving. The save command rechecks only for an empty name,
 * sends SaveAs and Edit down separate save paths, and then closes the dialog. IsProcessing guards
 * both commands against re-entry while a save or cancel is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.TrafficXpertTab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Tab
{
    public class TabSaveAsWindowViewModel : SeViewModelBase
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly TabViewModel _tabViewModel;
        private readonly ISecurityManager _securityManager;
        private readonly ICollabTabManager _collabTabManager;
        private bool _saveAsCollabTab;

        private ITabDefinitionModel _tabDefinition;

        /// <summary>
        /// Fixed at construction; chooses the save path, the validation rules and the default
        /// values.
        /// </summary>
        private readonly TabSaveAsWindowMode _mode;
        private bool _isProcessing;
        private bool _isReadOnly;
        private bool _isShortcutVisible;
        private string _name;
        private bool _isWarningVisible;
        private string _warningText;
        private bool _isErrorVisible;
        private string _errorText;
        private bool _isGlobalTabCheckBoxVisible;
        private bool _saveAsGlobalTab;
        private bool _isCollabTabCheckBoxVisible;
        private ObservableCollection<string> _shortcuts;
        private int _selectedShortcutIndex;

        private TabSaveAsWindowViewModel(ITabDefinitionModel tabDefinition, IKeyboardShortcutManager keyboardShortcutManager,
            IWorkspaceManager workspaceManager, IGlobalWindowManager globalWindowManager, ISecurityManager securityManager, ICollabTabManager collabTabManager, 
            TabSaveAsWindowMode mode)
        {
            TabDefinition = tabDefinition;

            _mode = mode;
            // Shortcut selection is offered only for Normal tabs.
            IsShortcutVisible = TabDefinition.TabType == TabType.Normal;
            ChangingModeTo = null;

            _keyboardShortcutManager = keyboardShortcutManager;
            _workspaceManager = workspaceManager;
            _globalWindowManager = globalWindowManager;
            _securityManager = securityManager;
            _collabTabManager = collabTabManager;

            TabSaveAsCommand = new AsyncDelegateCommand<Common.Interfaces.ICloseable>(ExecuteTabSaveAsCommand, CanExecuteTabSaveAsCommand);
            CancelCommand = new RelayCommand<Common.Interfaces.ICloseable>(ExecuteCancelCommand, CanExecuteCancelCommand);

            // Services are assigned before this call because setting Name inside it runs
            // ValidateUI, which queries the workspace and keyboard shortcut managers. This body
            // runs before the public constructors' bodies, so during that first validation
            // _tabViewModel is still unset and IsReadOnly is still false.
            SetPredefinedValues();
        }

        /// <summary>
        /// SaveAs mode keeps the open tab view model, which is needed for the save itself and for
        /// cancelling.
        /// </summary>
        public TabSaveAsWindowViewModel(TabViewModel tabViewModel, IKeyboardShortcutManager keyboardShortcutManager,
            IWorkspaceManager workspaceManager, IGlobalWindowManager globalWindowManager, ISecurityManager securityManager, ICollabTabManager collabTabManager)
            : this(tabViewModel.TabDefinition, keyboardShortcutManager, workspaceManager, globalWindowManager, securityManager, collabTabManager, TabSaveAsWindowMode.SaveAs)
        {
            _tabViewModel = tabViewModel;

            IsReadOnly = false;
        }

        /// <summary>
        /// Edit mode has no open tab view, so _tabViewModel stays null. Without save permission the
        /// dialog is read-only, and that disables the save command.
        /// </summary>
        public TabSaveAsWindowViewModel(ITabDefinitionModel tabDefinition,
            IKeyboardShortcutManager keyboardShortcutManager, IWorkspaceManager workspaceManager, 
            IGlobalWindowManager globalWindowManager, ISecurityManager securityManager, ICollabTabManager collabTabManager)
            : this(tabDefinition, keyboardShortcutManager, workspaceManager, globalWindowManager, securityManager, collabTabManager, TabSaveAsWindowMode.Edit)
        {
            IsReadOnly = !tabDefinition.HasSaveTabPermission;
        }

        public bool IsShortcutVisible
        {
            get {return _isShortcutVisible;}
            set { Set(ref _isShortcutVisible, value); }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    // Only leading whitespace is dropped, so "  Ops " is stored as "Ops ", and
                    // validation trims both ends. A whitespace-only entry is stored as an empty
                    // string and shows the empty-name error.
                    _name = value.TrimStart();
                    NotifyPropertyChanged("Name");
                    ValidateUI();
                }
            }
        }

        public bool IsWarningVisible
        {
            get { return _isWarningVisible; }
            set { Set(ref _isWarningVisible, value); }
        }
        public string WarningText
        {
            get { return _warningText; }
            set { Set(ref _warningText, value); }
        }
        public bool IsErrorVisible
        {
            get { return _isErrorVisible; }
            set { Set(ref _isErrorVisible, value); }
        }
        public string ErrorText
        {
            get { return _errorText; }
            set { Set(ref _errorText, value); }
        }

        public bool IsGlobalTabCheckBoxVisible
        {
            get { return _isGlobalTabCheckBoxVisible; }
            set { Set(ref _isGlobalTabCheckBoxVisible, value); }
        }

        /// <summary>
        /// A collab tab must also be global, so clearing this flag clears the collab flag too. Both
        /// properties are raised because either one may have changed. The nested SaveAsCollabTab =
        /// false does not touch this flag, so the calls stop after one step.
        /// </summary>
        public bool SaveAsGlobalTab
        {
            get { return _saveAsGlobalTab; }
            set
            {
                _saveAsGlobalTab = value;
                if (!_saveAsGlobalTab)
                {
                    SaveAsCollabTab = false;
                }
                ValidateUI();
                NotifyPropertyChanged("SaveAsGlobalTab");
                NotifyPropertyChanged("SaveAsCollabTab");
            }
        }

        /// <summary>
        /// Turning collab on forces global on. The nested SaveAsGlobalTab = true leaves the collab
        /// flag alone, so the calls end there. ValidateUI reruns because the global flag is passed
        /// into the shortcut-in-use check.
        /// </summary>
        public bool SaveAsCollabTab
        {
            get { return _saveAsCollabTab; }
            set
            {
                _saveAsCollabTab = value;
                if (_saveAsCollabTab)
                {
                    SaveAsGlobalTab = true;
                }
                ValidateUI();
                NotifyPropertyChanged("SaveAsCollabTab");
                NotifyPropertyChanged("SaveAsGlobalTab");
            }
        }

        public bool IsCollabTabCheckBoxVisible
        {
            get { return _isCollabTabCheckBoxVisible; }
            set
            {
                _isCollabTabCheckBoxVisible = value;
                NotifyPropertyChanged("IsCollabTabCheckBoxVisible");
            }
        }
        public bool HasManageViewsPermission
        {
            // False when SerSystem is null, which also keeps the global checkbox hidden.
            get { return _securityManager.SerSystem?.HasManageViewsPermission ?? false; }
        }

        public ObservableCollection<string> Shortcuts
        {
            get { return _shortcuts; }
            set { Set(ref _shortcuts, value); }
        }

        public int SelectedShortcutIndex
        {
            get { return _selectedShortcutIndex; }
            // Validation reruns only when Set reports a change.
            set { if (Set(ref _selectedShortcutIndex, value)) { ValidateUI();} }
        }

        private string SelectedShortcut
        {
            // Index 0 holds the placeholder text added by SetPredefinedValues, so 0 or a negative
            // index means no shortcut and gives null.
            get { return SelectedShortcutIndex > 0 ? Shortcuts.Get(SelectedShortcutIndex) : null; }
        }

        public ITabDefinitionModel TabDefinition
        {
            get { return _tabDefinition; }
            private set { Set(ref _tabDefinition, value); }
        }

        public AsyncDelegateCommand<Common.Interfaces.ICloseable> TabSaveAsCommand { get; private set; }

        public RelayCommand<Common.Interfaces.ICloseable> CancelCommand { get; private set; }

        /// <summary>
        /// Mode type the tab is being switched to. When it is set, SaveViaTabWindow applies the
        /// computed mode even to a sequence tab. SetPredefinedValues also reads it to force both
        /// flags on for a collab target.
        /// </summary>
        public Type ChangingModeTo { get; internal set; }

        // update UI message warning/out, after validation
        private void ValidateUI()
        {
            // Errors collect only the empty-name case. Warnings collect duplicate names and
            // shortcut problems. Neither list affects CanExecuteTabSaveAsCommand, so warnings
            // never stop a save.
            StringBuilder sbError = new StringBuilder();
            StringBuilder sbWarning = new StringBuilder();

            try
            {
                // validate name
                string nameToCompare = string.Empty;
                if (!string.IsNullOrEmpty(Name))
                {
                    nameToCompare = Name.Trim();
                }

                if (string.IsNullOrEmpty(nameToCompare))
                {
                    sbError.AppendLine(PhoenixStrings.EmptyTabNameErrorMessage);
                }
                else if (_workspaceManager.TabDefinitions.Any(t => IsTabNameDuplicate(t, nameToCompare)))
                {
                    // A duplicate name is only a warning; see IsTabNameDuplicate for which tabs
                    // count.
                    sbWarning.AppendLine(PhoenixStrings.TabSaveAsWindowExistingNameWarning);
                }

                // validate shortcut
                string availableShortcut = GetFirstAvailableShortcut();
                // Warns when the placeholder is selected and GetFirstAvailableShortcut returns an
                // empty string.
                if ((SelectedShortcutIndex <= 0) && string.IsNullOrEmpty(availableShortcut))
                {
                    sbWarning.AppendLine(PhoenixStrings.SavePresetWindowNoAvailableShortcutWarning);
                }

                // validate custom shortcut
                if (SelectedShortcut.HasValue())
                {
                    bool validateCustomShortcut = true;
                    // if in "Edit" mode and shortcut not changed, then skip validation
                    if (_mode == TabSaveAsWindowMode.Edit && string.Equals(SelectedShortcut, TabDefinition.KeyboardShortcut))
                    {
                        validateCustomShortcut = false;
                    }

                    if (validateCustomShortcut)
                    {
                        bool isKeyboardShortcutInUse;
                        // SaveAs has no saved tab yet, so it passes Guid.Empty with the current
                        // user's UPN as owner. Edit passes the edited tab's own ID and owner. Both
                        // pass the global flag and limit the search to tabs.
                        if (_mode == TabSaveAsWindowMode.SaveAs)
                        {
                            isKeyboardShortcutInUse = _workspaceManager.IsKeyboardShortcutInUse(SelectedShortcut,
                          SaveAsGlobalTab, Guid.Empty, _workspaceManager.CurrentUser.UPN, KeyboardShortcutSearchOptions.TabsOnly);
                        }
                        else
                        {
                            isKeyboardShortcutInUse = _workspaceManager.IsKeyboardShortcutInUse(SelectedShortcut,
                          SaveAsGlobalTab, TabDefinition.TabID, TabDefinition.Owner, KeyboardShortcutSearchOptions.TabsOnly);
                        }
                        
                        if (isKeyboardShortcutInUse)
                        {
                            // A conflict only warns here. In Edit mode, SaveViaMissionControl
                            // later sends an overwrite request for the shortcut before saving.
                            sbWarning.AppendLine(PhoenixStrings.SavePresetWindowOverwriteShortcutWarning);
                        }
                    }
                }

            }
            finally
            {
                // update UI message
                WarningText = sbWarning.ToString().Trim();
                ErrorText = sbError.ToString().Trim();

                // Visibility follows the text: an empty name, for example, gives non-empty
                // ErrorText and shows the error. Because this sits in finally, it runs even when a
                // manager call throws partway through.
                IsWarningVisible = (WarningText.Length > 0);
                IsErrorVisible = (ErrorText.Length > 0);
            }
        }

        /// <summary>
        /// The match ignores case, so "Ops" and "OPS" collide. In Edit mode the tab being edited is
        /// skipped, by reference or by TabID, so keeping its own name gives no warning. In SaveAs
        /// mode every stored tab counts, including the one being copied.
        /// </summary>
        private bool IsTabNameDuplicate(TabDefinitionModel tabToCompare, string name)
        {
            if (tabToCompare.Name.HasValue() && String.Equals(tabToCompare.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                if (_mode == TabSaveAsWindowMode.Edit)
                {
                    //in edit mode, compare tabid
                    if (tabToCompare == TabDefinition || tabToCompare.TabID.Equals(TabDefinition.TabID))
                    {
                        //no need to compare itself
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used only by ValidateUI's no-shortcut warning. In Edit mode a tab's existing shortcut is
        /// returned at once. Otherwise the first list entry that the keyboard shortcut manager
        /// reports unused is returned.
        /// </summary>
        private string GetFirstAvailableShortcut()
        {
            
            if (_mode == TabSaveAsWindowMode.Edit && TabDefinition.KeyboardShortcut.HasValue())
            {
                return TabDefinition.KeyboardShortcut;
            }

            // goes through the list and finds the first shortcut to use as default.
            if (Shortcuts != null && Shortcuts.Count > 0)
            {
                foreach (string shortcut in Shortcuts)
                {
                    if (!_keyboardShortcutManager.IsUsed(shortcut))
                    {
                        return shortcut;
                    }
                }
            }

            // if nothing is available then just return nothing.
            return string.Empty;
        }

        private bool CanExecuteTabSaveAsCommand(Common.Interfaces.ICloseable closable)
        {
            // Warnings never disable saving. Only read-only mode, a running save or cancel, or a
            // name without a value do.
            return !IsReadOnly && !IsProcessing && Name.HasValue();
        }

        private async Task ExecuteTabSaveAsCommand(Common.Interfaces.ICloseable closable)
        {
            // Repeats the CanExecute checks inside the method. IsProcessing stays true across the
            // awaits below, so a second invocation during a save returns here.
            if (IsProcessing || IsReadOnly)
            {
                return;
            }

            IsProcessing = true;
            try
            {
                if (!ValidateOnSave())
                {
                    //done save fail, leave the dialog opened for user to correct.
                    return;
                }
                // SaveAs needs the open tab view and goes through the workspace manager's
                // SaveTabAsync. Edit writes to the stored definition directly.
                if (_mode == TabSaveAsWindowMode.SaveAs)
                {
                    await SaveViaTabWindow(TabDefinition);
                }
                else
                {
                    await SaveViaMissionControl(TabDefinition);
                }
                // A closable passed by the caller closes just that window. Without one, every open
                // TabSaveAsWindow is closed through the global window manager. If a save throws,
                // neither runs and the dialog stays open.
                if (closable != null)
                {
                    closable.Close();
                }
                else
                {
                    await CloseSaveAsWindow();
                }
            }
            finally
            {
                // Reset on every exit, including an early return or an exception, so both commands
                // are enabled again.
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Edit-mode save. It copies the dialog values onto the definition and sets its mode:
        /// collab or normal, or kept unchanged for a sequence tab. It then prepares the definition
        /// for serialization, handles a shortcut held by another tab, saves, and finally notifies
        /// the collab tab manager.
        /// </summary>
        private async Task SaveViaMissionControl(ITabDefinitionModel tabDefinition)
        {
            tabDefinition.Name = Name;
            tabDefinition.IsCollaborative = SaveAsCollabTab;
            tabDefinition.SaveAsGlobalTab = SaveAsGlobalTab;
            // Null when the placeholder is selected, which sets the definition's shortcut to null.
            tabDefinition.KeyboardShortcut = SelectedShortcut;
            Type tabMode =
                tabDefinition.IsCollaborative
                ? typeof(CollabTabModeModel)
                : typeof(NormalTabModeModel);

            if (tabDefinition.TabMode is SequenceTabModeModel) // don't reset the mode for sequence tabs 
            {
                tabMode = null;
            }

            // Awaited, so the mode change completes before the definition is serialized and
            // saved.
            await tabDefinition.SetTabModeAsync(tabMode);

            // Receives null here, because only the SaveAs constructor sets _tabViewModel and only
            // Edit mode reaches this method.
            tabDefinition.PrepareForSerialization(_tabViewModel);

            // The shortcut is checked again with the definition's final global flag, TabID and
            // owner. If it is in use, an overwrite request is sent before the save, typed global
            // or personal by the same flag.
            if (SelectedShortcut.HasValue() &&
                _workspaceManager.IsKeyboardShortcutInUse(tabDefinition.KeyboardShortcut, tabDefinition.SaveAsGlobalTab,
                    tabDefinition.TabID, tabDefinition.Owner, KeyboardShortcutSearchOptions.TabsOnly))
            {
                var request = new OverwritePresetShortcutRequest();
                request.Shortcut = tabDefinition.KeyboardShortcut;
                request.Type = tabDefinition.SaveAsGlobalTab
                    ? PresetShortcutType.GlobalShortcut
                    : PresetShortcutType.PersonalShortcut;
                request.Owner = tabDefinition.Owner;

                await _workspaceManager.OverwriteTabShortcuts(new List<OverwritePresetShortcutRequest> {request},
                    false, tabDefinition);
            }

            await _workspaceManager.SaveTabsAsync(new List<ITabDefinitionModel> {tabDefinition});
            // Runs only after SaveTabsAsync has completed.
            _collabTabManager.NotifyTabChanged(tabDefinition);
        }

        /// <summary>
        /// SaveAs-mode save. The mode is chosen in priority order: collab, then Investigation, then
        /// TrafficXpert, otherwise Normal. A TrafficXpert tab saved as collab, for example, gets
        /// the collab mode. The workspace manager then saves the open tab view with the dialog's
        /// name, shortcut and flags.
        /// </summary>
        private async Task SaveViaTabWindow(ITabDefinitionModel tabDefinition)
        {
            Log.DebugFormat1("ExecuteTabSaveAsCommand({0})", _tabViewModel.DisplayName);

            tabDefinition.IsCollaborative = SaveAsCollabTab;
            TabDefinition.SaveAsGlobalTab = SaveAsGlobalTab;
            Type tabMode = null;
            if (SaveAsCollabTab)
            {
                tabMode = typeof(CollabTabModeModel);
            }
            else if (tabDefinition.TabType == TabType.Investigation)
            {
                tabMode = typeof(InvestigationTabModeModel);
            }
            else if (tabDefinition.TabType == TabType.TrafficXpert)
            {
                tabMode = typeof(TrafficXpertTabModeModel);
            }
            else
            {
                tabMode = typeof(NormalTabModeModel);
            }

            // The sequence mode is kept unless a mode change was requested through ChangingModeTo.
            if (tabDefinition.TabMode is SequenceTabModeModel && ChangingModeTo == null) // don't reset the mode for sequence tabs 
            {
                tabMode = null;
            }

            await tabDefinition.SetTabModeAsync(tabMode);

            await _workspaceManager.SaveTabAsync(_tabViewModel, Name, null, SelectedShortcut, SaveAsGlobalTab, SaveAsCollabTab);

            // CancelTabSave also runs after a successful save, the same call the cancel command
            // makes. The global checkbox is then hidden.
            if (_tabViewModel != null) { _tabViewModel.CancelTabSave(); }
            IsGlobalTabCheckBoxVisible = false;
        }

        private bool CanExecuteCancelCommand(Common.Interfaces.ICloseable closable)
        {
            return !IsProcessing;
        }

        /// <summary>
        /// Cancels through the tab view, which exists only in SaveAs mode, then closes the dialog
        /// the same way a save does, under the same IsProcessing guard.
        /// </summary>
        private async void ExecuteCancelCommand(Common.Interfaces.ICloseable closable)
        {
            if (IsProcessing)
            {
                return;
            }

            IsProcessing = true;
            try
            {
                if (_tabViewModel != null)
                {
                    _tabViewModel.CancelTabSave();
                }

                if (closable != null)
                {
                    closable.Close();
                }
                else
                {
                    await CloseSaveAsWindow();
                }
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>
        /// Rechecks only hard errors at save time. A missing definition fails with just a debug
        /// log. An empty or whitespace-only name shows the error and hides any warning. Duplicate
        /// names and shortcut conflicts do not stop the save.
        /// </summary>
        private bool ValidateOnSave()
        {
            bool isValid = true;

            IsErrorVisible = false;

            // variable validation
            if (TabDefinition == null)
            {
                Log.Debug("ExecuteTabSaveAs() validation error. TabDefinition cannot be empty.");
                isValid = false;
            }
            // get name
            string nameToCompare = string.Empty;
            if (!string.IsNullOrEmpty(Name))
            {
                nameToCompare = Name.Trim();
            }

            // validate name
            if (string.IsNullOrEmpty(nameToCompare))
            {
                ErrorText = PhoenixStrings.EmptyTabNameErrorMessage;

                IsWarningVisible = false;
                IsErrorVisible = true;
                isValid = false;
                return isValid;
            }


            return isValid;
        }

        private async Task CloseSaveAsWindow()
        {
            // Closes every open TabSaveAsWindow. Used when the command was given no closable to
            // close directly.
            await _globalWindowManager.CloseOpenedWindows<TabSaveAsWindow>(true);
        }

        /// <summary>
        /// Each property set here goes through its setter, so ValidateUI reruns along the way and
        /// the coupling between the global and collab flags applies.
        /// </summary>
        private void SetPredefinedValues()
        {
            if (TabDefinition == null)
            {
                return;
            }

            ObservableCollection<string> shortcuts = _keyboardShortcutManager.GetKeyboardShortcutsForTabsAndWorkspaces().ToObservableCollection();
            // The placeholder goes at index 0, which SelectedShortcut treats as no shortcut.
            shortcuts.AddHead(PhoenixStrings.ShortcutComboBoxDefaultText);
            Shortcuts = shortcuts;

            // when "SaveAs", default name is "Copy of" the tab name for an already saved tab
            if (_mode == TabSaveAsWindowMode.SaveAs)
            {
                string defaultName = TabDefinition.TabType == TabType.Investigation ? PhoenixStrings.SavedInvestigationName : PhoenixStrings.SavedTabName;

                if (TabDefinition.TabID != Guid.Empty)
                {
                    // An already saved tab, one with a non-empty TabID, is offered as a copy: a
                    // tab named Ops gets PhoenixStrings.CopyOf formatted with Ops. An unsaved tab
                    // keeps the investigation or tab default name.
                    defaultName = string.Format(PhoenixStrings.CopyOf, TabDefinition.Name);
                }
                Name = defaultName;
                // Starts with the placeholder, meaning no shortcut.
                SelectedShortcutIndex = 0; // set default shortcut
            }
            else
            {
                Name = TabDefinition.Name;
                // A shortcut missing from the list gives -1 and falls back to the placeholder.
                int index = Shortcuts.IndexOf(TabDefinition.KeyboardShortcut);
                if (index < 0)
                {
                    index = 0;
                }
                SelectedShortcutIndex = index;
                // Global is set before collab. A stored collab flag then forces global on, and
                // nothing later in the method clears it.
                SaveAsGlobalTab = TabDefinition.SaveAsGlobalTab;
                SaveAsCollabTab = TabDefinition.IsCollaborative;
                IsCollabTabCheckBoxVisible = true;
            }

            // Investigation tabs hide both checkboxes. The check below cannot show the global one
            // again, because it requires a Normal tab.
            if (TabDefinition.TabType == TabType.Investigation)
            {
                IsGlobalTabCheckBoxVisible = false;
                IsCollabTabCheckBoxVisible = false;
            }
            else if (ChangingModeTo == typeof(CollabTabModeModel))
            {
                IsCollabTabCheckBoxVisible = false;
                SaveAsGlobalTab = true;
                SaveAsCollabTab = true;
            }

            // Runs last, so a Normal tab with manage-views permission always shows the global
            // checkbox.
            if (HasManageViewsPermission && TabDefinition.TabType == TabType.Normal)
            {
                IsGlobalTabCheckBoxVisible = true;
            }
        }

        /// <summary>
        /// True while a save or cancel is running; both CanExecute methods read it.
        /// </summary>
        public bool IsProcessing
        {
            get { return _isProcessing; }
            set { Set(ref _isProcessing, value); }
        }

        /// <summary>
        /// Set from HasSaveTabPermission in Edit mode and to false in SaveAs mode.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { Set(ref _isReadOnly, value); }
        }

        public TabSaveAsWindowMode Mode
        {
            get { return _mode; }
        }
    }
}
